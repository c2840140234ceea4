using Zalvaren.Dratalio.Mobile.App.Models;

namespace Zalvaren.Dratalio.Mobile.App.ViewModels
{
	/// <summary>
	/// BindingContext of ProductDetailQRPage (table order): the same choices, options and price
	/// as ProductDetailSfmViewModel; the QR page's add button copies the product into the basket.
	/// </summary>
	public class ProductDetailQRViewModel : ProductDetailSfmViewModel
	{
		public ProductDetailQRViewModel(mbFasterProductHelper product) : base(product)
		{
		}
	}
}
