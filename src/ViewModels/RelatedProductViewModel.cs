using System.Collections.ObjectModel;
using System.Windows.Input;
using Zalvaren.Dratalio.Mobile.App.Models;
using Xamarin.Forms;

namespace Zalvaren.Dratalio.Mobile.App.ViewModels
{
	/// <summary>
	/// BindingContext of the RelatedProducts popup, shown when the basket is below the firm's
	/// minimum order: tutar is the amount still missing, total the minimum; neither is kept, the
	/// popup loads the suggested products itself. Adding them here refreshes the basket page behind it.
	/// </summary>
	public class RelatedProductViewModel : ProductCardViewModel
	{
		ICommand commandProductTap;
		public ICommand CommandProductTap { get { return commandProductTap; } set { if (commandProductTap == null) return; commandProductTap = value; } }

		ObservableCollection<mbFasterProductHelper> _mdlFasterProdcuts;
		public ObservableCollection<mbFasterProductHelper> mdlFasterProdcuts
		{
			get
			{
				if (_mdlFasterProdcuts == null)
				{
					_mdlFasterProdcuts = new ObservableCollection<mbFasterProductHelper>();
				}
				return _mdlFasterProdcuts;
			}
			set
			{
				_mdlFasterProdcuts = value;
				OnPropertyChanged("mdlFasterProdcuts");
			}
		}

		public RelatedProductViewModel(decimal tutar, decimal total)
		{
			// Tapping a product opens its detail page, like the tap on its picture.
			commandProductTap = new Command(onCommandDetail);
		}

		protected override void BasketChanged()
		{
			// BasketPage and BasketPageViewModel recompute the total and the list from
			// App.BasketFasterProduct; the toolbar shows the number of basket lines.
			MessagingCenter.Send(this, "Basket_Refresh", true);
			MessagingCenter.Send(this, "BasketCount_RelatedProductsVM", App.BasketFasterProduct.Count);
		}
	}
}
