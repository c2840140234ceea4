using Rg.Plugins.Popup.Services;
using System;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvaren.Dratalio.Mobile.App.Views
{
    /// <summary>
    /// Product list of a category (ProductCategoryPage) or of a search text (SearchPage) at
    /// App.DefaultFirma, with the bottom menu of MainPageTemplate.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductPage2 : ContentPage
    {
        ProductPageViewModel vm;
        // The page that opened this one; App.OldPageCP is set to this page while a product
        // detail is open, so back needs its own target.
        ContentPage _oldPage;

        public ProductPage2(mbFasterProductCategory category)
        {
            InitializeComponent();
            _oldPage = App.OldPageCP;
            vm = new ProductPageViewModel(category, this);
            BindingContext = vm;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            vm.RefreshBasketState();
            MessagingCenter.Send(this, "BasketCount2", App.BasketFasterProduct.Count);
        }

        protected override bool OnBackButtonPressed()
        {
            GoBack(_oldPage);
            return true;
        }

        private async void BtnBack_Clicked(object sender, EventArgs e)
        {
            await btnBackImage.ScaleTo(1.2, 200, Easing.Linear);
            OnBackButtonPressed();
            await btnBackImage.ScaleTo(1.0, 200, Easing.Linear);
        }

        // Back closes an open popup and shows the page given; ProductListWithBarcodePage and
        // ProductQRPage go back through this too.
        internal static void GoBack(Page page)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync();
            }
            Application.Current.MainPage = page;
        }
    }
}
