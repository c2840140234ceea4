using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.Views;
using Xamarin.Forms;

namespace Zalvaren.Dratalio.Mobile.App.ViewModels
{
    /// <summary>
    /// Product cards of ProductQRPage (a category's products for a table order): the cards of
    /// ProductPageViewModel, with the QR detail page and the QR toolbar/basket messages.
    /// </summary>
    public class ProductQRPageViewModel : ProductPageViewModel
    {
        public ProductQRPageViewModel(mbFasterProductCategory category, ContentPage page) : base(category, page)
        {
        }

        /// <summary>
        /// The QR detail page's back button rebuilds the list of this category.
        /// </summary>
        protected override void OpenDetail(mbFasterProductHelper product)
        {
            App.OldPageCP = _page;
            Application.Current.MainPage = new ProductDetailQRPage(product, _category);
        }

        protected override void SendBasketChanged()
        {
            MessagingCenter.Send(this, "BasketCountProductQR", App.BasketFasterProduct.Count);
            MessagingCenter.Send(this, "Basket_RefreshQR", true);
        }
    }
}
