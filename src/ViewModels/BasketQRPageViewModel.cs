using System.Windows.Input;
using Xamarin.Forms;

namespace Zalvaren.Dratalio.Mobile.App.ViewModels
{
	/// <summary>
	/// BindingContext of BasketQRPage (table order for App.MasaNo; the page sends the order, with
	/// no address or payment). The list, total and count commands are BasketPageViewModel's; after
	/// each change this one tells the QR page and the toolbar, which listen for this sender type.
	/// </summary>
	public class BasketQRPageViewModel : BasketPageViewModel
	{
		public BasketQRPageViewModel()
		{
			// The base constructor has created the commands, so the setters take the wrapped ones.
			CommandRemoveBasketProduct = AfterBasketChange(CommandRemoveBasketProduct);
			CommandUp = AfterBasketChange(CommandUp);
			CommandDown = AfterBasketChange(CommandDown);
		}

		ICommand AfterBasketChange(ICommand command)
		{
			return new Command(param =>
			{
				command.Execute(param);
				MessagingCenter.Send(this, "BasketCountBasketViewModel", App.BasketFasterProduct.Count);
				MessagingCenter.Send(this, "Basket_Refresh2", true);
			});
		}
	}
}
