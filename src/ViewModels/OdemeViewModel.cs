/*
 * Loads the payment types of App.DefaultFirma once, from the constructor. It keeps only the types
 * whose IsOnline matches the flag passed in and marks the type already on App.BasketOrderCard.
 * Tapping an item clears the other marks and writes both the model and its OdemeTuru string to the
 * basket order card. The load is not awaited, so the list can fill after the page is shown; the
 * ObservableCollection makes the items appear as they arrive.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Xamarin.Forms;

namespace Zalvaren.Dratalio.Mobile.App.ViewModels
{
	/// <summary>
	/// BindingContext of PayListPopupPage: the firm's payment types, online ones or offline ones,
	/// with one of them chosen. The choice goes to App.BasketOrderCard, which the page's save
	/// button sends.
	/// </summary>
	public class OdemeViewModel : INotifyPropertyChanged
	{
		ICommand commandOfflineSelect;
		public ICommand CommandOfflineSelect { get { return commandOfflineSelect; } set { if (commandOfflineSelect == null) return; commandOfflineSelect = value; } }

		ICommand commandOnlineSelect;
		public ICommand CommandOnlineSelect { get { return commandOnlineSelect; } set { if (commandOnlineSelect == null) return; commandOnlineSelect = value; } }

		ObservableCollection<mbFasterPaymentType> _odemeListesi;
		public ObservableCollection<mbFasterPaymentType> OdemeListesi
		{
			get
			{
				// The collection is created on first read, so the bindings and BindDataAsync never
				// get null.
				if (_odemeListesi == null)
				{
					_odemeListesi = new ObservableCollection<mbFasterPaymentType>();
				}
				return _odemeListesi;
			}
			set
			{
				_odemeListesi = value;
				OnPropertyChanged("OdemeListesi");
			}
		}

		bool _isOnline;

		public OdemeViewModel(bool isOnline)
		{
			_isOnline = isOnline;
			// Both commands share one handler; the online/offline split lies only in which items
			// are loaded.
			commandOfflineSelect = new Command(onCommandSelect);
			commandOnlineSelect = new Command(onCommandSelect);
			// This call is not awaited: the constructor returns before the list is loaded.
			BindDataAsync();
		}

		private async void BindDataAsync()
		{
			if (CrossConnectivity.Current.IsConnected)
			{
				var result = await App._ServiceManager.GetListPaymentTypeForFirm(App.DefaultFirma.ID, Settings.LanguageCode);
				// A failed call or an empty payload leaves the list as it is and shows no message.
				if (result.result_BOOL && result.result_OBJECT != null)
				{
					var list = JsonConvert.DeserializeObject<List<mbFasterPaymentType>>(result.result_OBJECT.ToString());
					var selected = App.BasketOrderCard.OdemeTuruModel;

					// The list is cleared first so that it holds only the items of this answer.
					OdemeListesi.Clear();
					foreach (var item in list.Where(x => x.IsOnline == _isOnline))
					{
						// A type chosen earlier for this order shows as chosen again.
						item.IsActiveShow = selected != null && selected.ID > 0 && selected.ID == item.ID;
						// IsPassiveShow is always the inverse of IsActiveShow, so each item shows
						// exactly one of the two states.
						item.IsPassiveShow = !item.IsActiveShow;
						OdemeListesi.Add(item);
					}
				}
			}
			else
			{
				XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
			}
		}

		private void onCommandSelect(object param)
		{
			var odemeTuru = param as mbFasterPaymentType;
			if (odemeTuru == null)
				return;

			foreach (var item in OdemeListesi)
			{
				// The match is by reference: the tapped item must be one of OdemeListesi's own
				// instances, or every item ends up passive.
				item.IsActiveShow = item == odemeTuru;
				item.IsPassiveShow = item != odemeTuru;
			}

			// Both fields are set from the same item, so code that reads either the model or the
			// string sees the same choice.
			App.BasketOrderCard.OdemeTuruModel = odemeTuru;
			App.BasketOrderCard.OdemeTuru = odemeTuru.OdemeTuru;
		}

		public event PropertyChangedEventHandler PropertyChanged;
		void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			// With no subscribers PropertyChanged is null, and the ?. operator then skips the
			// call.
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
