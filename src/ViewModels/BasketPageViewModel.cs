/*
 * Backs a basket page by mirroring the app-wide basket (App.BasketFasterProduct) into bindable
 * collections and a formatted total, and by exposing commands for quantity changes, removal,
 * navigation, store favouriting and map directions. The constructor fills the header from
 * App.DefaultFirma, copies the basket and bag lists, computes the total and subscribes to
 * "Basket_Refresh". Every quantity or removal command edits the shared basket first, then calls
 * onRefresh and/or HesaplaToplamTutar, then broadcasts the new item count so other view models can
 * update. App.BasketFasterProduct is the source of truth, and ListProduct is rebuilt from it
 * rather than edited in place.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Com.OneSignal;
using Com.OneSignal.Abstractions;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.Views.PopupPage;
using Xamarin.Forms;

namespace Zalvaren.Dratalio.Mobile.App.ViewModels
{
	public class BasketPageViewModel : INotifyPropertyChanged
	{
		#region ICommands

		ICommand commandFavoriFirma;
		/// <summary>
		/// The constructor assigns the backing fields directly, so these commands exist before any
		/// binding reads them; the setter replaces a command only when its field is already
		/// non-null.
		/// </summary>
		public ICommand CommandFavoriFirma { get { return commandFavoriFirma; } set { if (commandFavoriFirma == null) return; commandFavoriFirma = value; } }

		ICommand commandSearch;
		public ICommand CommandSearch { get { return commandSearch; } set { if (commandSearch == null) return; commandSearch = value; } }

		ICommand commandBackButtton;
		public ICommand CommandBackButton { get { return commandBackButtton; } set { if (commandBackButtton == null) return; commandBackButtton = value; } }

		ICommand commandMapLocation;
		public ICommand CommandMapLocation { get { return commandMapLocation; } set { if (commandMapLocation == null) return; commandMapLocation = value; } }

		ICommand commandRefresh;
		public ICommand CommandRefresh { get { return commandRefresh; } set { if (commandRefresh == null) return; commandRefresh = value; } }


		ICommand commandRemoveBasketProduct;
		public ICommand CommandRemoveBasketProduct { get { return commandRemoveBasketProduct; } set { if (commandRemoveBasketProduct == null) return; commandRemoveBasketProduct = value; } }

		ICommand commandUp;
		public ICommand CommandUp { get { return commandUp; } set { if (commandUp == null) return; commandUp = value; } }

		ICommand commandDown;
		public ICommand CommandDown { get { return commandDown; } set { if (commandDown == null) return; commandDown = value; } }

		ICommand commandSelectAddress;
		public ICommand CommandSelectAddress { get { return commandSelectAddress; } set { if (commandSelectAddress == null) return; commandSelectAddress = value; } }

		#endregion

		#region Binding Members

		/// <summary>
		/// Each private auto-property in this region only stores a value; its public wrapper passes
		/// its own name to OnPropertyChanged so bound views refresh.
		/// </summary>
		string _firmName { get; set; }
		public string FirmName
		{
			get { return _firmName; }
			set
			{
				_firmName = value;
				OnPropertyChanged("FirmName");
			}
		}

		string _iconBackButton { get; set; }
		public string IconBackButton
		{
			get { return _iconBackButton; }
			set
			{
				_iconBackButton = value;
				OnPropertyChanged("IconBackButton");
			}
		}

		bool _isVisibleBackButton { get; set; }
		public bool IsVisibleBackButton
		{
			get { return _isVisibleBackButton; }
			set
			{
				_isVisibleBackButton = value;
				OnPropertyChanged("IsVisibleBackButton");
			}
		}

		string _iconFavorite { get; set; }
		public string IconFavorite
		{
			get { return _iconFavorite; }
			set
			{
				_iconFavorite = value;
				OnPropertyChanged("IconFavorite");
			}
		}

		bool _isVisibleFavorite { get; set; }
		public bool IsVisibleFavorite
		{
			get { return _isVisibleFavorite; }
			set
			{
				_isVisibleFavorite = value;
				OnPropertyChanged("IsVisibleFavorite");
			}
		}

		bool _isEnableFavorite { get; set; }
		public bool IsEnableFavorite
		{
			get { return _isEnableFavorite; }
			set
			{
				_isEnableFavorite = value;
				OnPropertyChanged("IsEnableFavorite");
			}
		}

		string _iconSearch { get; set; }
		public string IconSearch
		{
			get { return _iconSearch; }
			set
			{
				_iconSearch = value;
				OnPropertyChanged("IconSearch");
			}
		}

		bool _isVisibleSearch { get; set; }
		public bool IsVisibleSearch
		{
			get { return _isVisibleSearch; }
			set
			{
				_isVisibleSearch = value;
				OnPropertyChanged("IsVisibleSearch");
			}
		}

		string _iconMapLocation { get; set; }
		public string IconMapLocation
		{
			get { return _iconMapLocation; }
			set
			{
				_iconMapLocation = value;
				OnPropertyChanged("IconMapLocation");
			}
		}

		bool _isVisibleMapLocation { get; set; }
		public bool IsVisibleMapLocation
		{
			get { return _isVisibleMapLocation; }
			set
			{
				_isVisibleMapLocation = value;
				OnPropertyChanged("IsVisibleMapLocation");
			}
		}

		string _firmaMinSiparisTutari { get; set; }
		/// <summary>
		/// Text such as "50" followed by the currency suffix from the language resources, set once
		/// in the constructor from the default store.
		/// </summary>
		public string FirmaMinSiparisTutari
		{
			get { return _firmaMinSiparisTutari; }
			set
			{
				_firmaMinSiparisTutari = value;
				OnPropertyChanged("FirmaMinSiparisTutari");
			}
		}

		string _firmaMinTeslimatSuresi { get; set; }
		/// <summary>
		/// The store's minimum delivery time as a whole number with "dk" appended, set once in the
		/// constructor.
		/// </summary>
		public string FirmaMinTeslimatSuresi
		{
			get { return _firmaMinTeslimatSuresi; }
			set
			{
				_firmaMinTeslimatSuresi = value;
				OnPropertyChanged("FirmaMinTeslimatSuresi");
			}
		}

		string _totalTutar { get; set; }
		/// <summary>
		/// The basket total as text formatted by HesaplaToplamTutar with "0.##", e.g. 25.50m
		/// becomes "25.5" and 0 becomes "0".
		/// </summary>
		public string TotalTutar
		{
			get { return _totalTutar; }
			set
			{
				_totalTutar = value;
				OnPropertyChanged("TotalTutar");
			}
		}

	ObservableCollection<mbFasterProductHelper> _listProduct;
		/// <summary>
		/// Created lazily on first read, so callers can Add or Clear without a null check; the
		/// setter raises no change notification, so bindings only see edits made to the existing
		/// instance.
		/// </summary>
		public ObservableCollection<mbFasterProductHelper> ListProduct
		{
			get
			{
				if (_listProduct == null) //new
				{
					_listProduct = new ObservableCollection<mbFasterProductHelper>();
				}

				return _listProduct;
			}

			set
			{
				_listProduct = value;
			}
		}

		ObservableCollection<mbFasterProductHelper> _listPosetCanta;
		public ObservableCollection<mbFasterProductHelper> ListPosetCanta
		{
			get
			{
				if (_listPosetCanta == null) //new
				{
					_listPosetCanta = new ObservableCollection<mbFasterProductHelper>();
				}

				return _listPosetCanta;
			}

			set
			{
				_listPosetCanta = value;
			}
		}

		bool _isRefreshing;
		public bool IsRefreshing
		{
			get { return _isRefreshing; }
			set
			{
				_isRefreshing = value;
				OnPropertyChanged("IsRefreshing");
			}
		}

		bool _isEnablePosetCanta { get; set; }
		public bool IsEnablePosetCanta
		{
			get { return _isEnablePosetCanta; }
			set
			{
				_isEnablePosetCanta = value;
				OnPropertyChanged("IsEnablePosetCanta");
			}
		}

		int _selectedIndexPosetCanta { get; set; }
		/// <summary>
		/// -1 means no bag is selected; the constructor sets it to the bag's position in
		/// ListPosetCanta when the order card already carries a bag.
		/// </summary>
		public int SelectedIndexPosetCanta
		{
			get { return _selectedIndexPosetCanta; }
			set
			{
				_selectedIndexPosetCanta = value;
				OnPropertyChanged("SelectedIndexPosetCanta");
			}
		}

		string _selectedItemPosetCantaAdet { get; set; }
		public string SelectedItemPosetCantaAdet
		{
			get { return _selectedItemPosetCantaAdet; }
			set
			{
				_selectedItemPosetCantaAdet = value;
				OnPropertyChanged("SelectedItemPosetCantaAdet");
			}
		}

		bool _isVisibleEmptyList { get; set; }
		public bool IsVisibleEmptyList
		{
			get { return _isVisibleEmptyList; }
			set
			{
				_isVisibleEmptyList = value;
				OnPropertyChanged("IsVisibleEmptyList");
			}
		}

		bool _isVisibleList { get; set; }
		public bool IsVisibleList
		{
			get { return _isVisibleList; }
			set
			{
				_isVisibleList = value;
				OnPropertyChanged("IsVisibleList");
			}
		}

		string _msgEmptyMessage { get; set; }
		public string MsgEmptyMessage
		{
			get { return _msgEmptyMessage; }
			set
			{
				_msgEmptyMessage = value;
				OnPropertyChanged("MsgEmptyMessage");
			}
		}

		#endregion

		/// <summary>
		/// Field assignment order matters: commands and header values are set before the basket is
		/// copied, and the total is computed only after ListProduct is filled.
		/// </summary>
		public BasketPageViewModel()
		{
			FirmName = "";
			IconBackButton = "icon_back.png";
			IconFavorite = "icon_favori.png";
			IconMapLocation = "icon_map_location.png";
			IconSearch = "icon_arama.png";

			IsEnableFavorite = false;
			IsVisibleBackButton = true;
			IsVisibleFavorite = true;
			IsVisibleMapLocation = true;
			IsVisibleSearch = true;
			IsEnablePosetCanta = false;



			commandRefresh = new Command(onRefresh);
			commandBackButtton = new Command(onCommandBackButton);
			commandFavoriFirma = new Command(onCommandAddFavoriteFirm);
			commandSearch = new Command(onCommandSearch);
			commandMapLocation = new Command(onCommandMapLocation);
			commandRemoveBasketProduct = new Command(onCommandRemoveBasketProduct);
			commandUp = new Command(onCommandUp);
			commandDown = new Command(onCommandDown);
			commandSelectAddress = new Command(onCommandSelectAddress);



			// An ID of zero or less means no default store is set, so the name, minimum order and
			// delivery fields keep their initial values.
			if (App.DefaultFirma.ID > 0)
			{
				FirmName = App.DefaultFirma.Adi;
				FirmaMinSiparisTutari = App.DefaultFirma.MinSiparisTutari.ToString("0.##") + ApplicationResource.lang_para_birimi;

				FirmaMinTeslimatSuresi = App.DefaultFirma.MinTeslimatSuresi.ToString() + "dk";


				if (App.User != null && App.User.ID > 0)
				{
					// The favourite button is enabled for a signed-in user. The star icon shows
					// whether this store is in the user's favourite list.
					IsEnableFavorite = true;
					// When the user has no favourites the icon stays at the default set above, so
					// only a match in the list switches it to the active star.
					if (App.User.ListFavoriteFirm != null && App.User.ListFavoriteFirm.Count > 0)
					{
						var currentFirm = App.User.ListFavoriteFirm.Where(x => x.FirmaID == App.DefaultFirma.ID).FirstOrDefault();

						if (currentFirm != null)
						{
							IconFavorite = "star_active.png";
						}
						else{
							IconFavorite = "icon_favori.png";
						}
					}
				}

			}


			// IsRefreshing brackets the synchronous copy so a bound refresh indicator is reset
			// once the list is filled.
			IsRefreshing = true;

			if (App.BasketFasterProduct.Count > 0)
			{
				foreach (var lp in App.BasketFasterProduct)
				{
					ListProduct.Add(lp);
				}

				IsVisibleEmptyList = false;
				IsVisibleList = true;
				MsgEmptyMessage = "";
			}
			else
			{
				IsVisibleEmptyList = true;
				IsVisibleList = false;
				MsgEmptyMessage = ApplicationResource.lang_sepetinizde_urun_bulunmamaktadir;
			}

			IsRefreshing = false;

			HesaplaToplamTutar();


			//POSET ÇANTA
			IsEnablePosetCanta = false;
			SelectedIndexPosetCanta = -1;

			// The bag list is copied even when the basket is empty, but a previous bag choice is
			// restored only when the stored bag has a positive ID and a positive count.
			if (App.ListPosetCanta.Count > 0)
			{
				foreach (var lp in App.ListPosetCanta)
				{
					ListPosetCanta.Add(lp);
				}


				if (App.BasketOrderCard.PosetCanta != null)
				{
					if (App.BasketOrderCard.PosetCanta.ID > 0)
					{
						if (App.BasketOrderCard.PosetCanta.Count > 0)
						{
							//Sepetten ürünü temizle
							App.BasketFasterProduct = App.BasketFasterProduct.Where(x => x.ID != App.BasketOrderCard.PosetCanta.ID).ToList();

							// SingleOrDefault throws if two bags share the ID; if none matches,
							// item is null and IndexOf gives -1, leaving the picker without a
							// selection.
							var item = ListPosetCanta.SingleOrDefault(i => i.ID == App.BasketOrderCard.PosetCanta.ID);
							SelectedIndexPosetCanta = ListPosetCanta.IndexOf(item);

							SelectedItemPosetCantaAdet = App.BasketOrderCard.PosetCanta.Count.ToString();
						}

					}
				}



			}

			// Another view model can ask this page to recalculate and reload by sending true;
			// false is ignored.
			MessagingCenter.Subscribe<RelatedProductViewModel, bool>(this, "Basket_Refresh", (page, val) =>
			{
				if (val)
				{
					HesaplaToplamTutar();
					onRefresh();
				}
			});

		}

		/// <summary>
		/// Closes only the topmost popup, if any, and then swaps the whole main page back to
		/// App.OldPageCP rather than popping a navigation stack.
		/// </summary>
		private async void onCommandBackButton(object param)
		{
			if (PopupNavigation.Instance.PopupStack.Count > 0)
			{
				await PopupNavigation.Instance.PopAsync(true);
			}

			Application.Current.MainPage = App.OldPageCP;
		}

		private void onCommandSearch(object param)
		{
			SearchPage sPage = new SearchPage();
			PopupNavigation.Instance.PushAsync(sPage, true);
		}

		private void onCommandMapLocation(object param)
		{            

			// Device.OnPlatform runs only the delegate for the current platform. Coordinates are
			// turned into strings with commas replaced by dots, so a culture that writes 41,01
			// still yields a valid "41.01" in the query.
			Device.OnPlatform(
				iOS: () =>
				{

					Device.OpenUri(
						new Uri(
							$"http://maps.apple.com/maps/dir/?api=1&origin="
							 + $"{App.DefaultPosition.Latitude.ToString().Replace(",", ".")}," +
							$"{App.DefaultPosition.Longitude.ToString().Replace(",", ".")}" +
							"&destination=" +
							$"{Convert.ToDouble(App.DefaultFirma.Latitude).ToString().Replace(",", ".")}," +
							$"{Convert.ToDouble(App.DefaultFirma.Longitude).ToString().Replace(",", ".")}" +
							"&key=YOUR_GOOGLE_MAPS_API_KEY"));

				},
				Android: () =>
				{
					Device.OpenUri(new Uri($"https://www.google.com/maps/dir/?api=1&origin={App.DefaultPosition.Latitude.ToString().Replace(",", ".")}," +
						$"{App.DefaultPosition.Longitude.ToString().Replace(",", ".")}&" +
						$"destination={Convert.ToDouble(App.DefaultFirma.Latitude).ToString().Replace(",", ".")}," +
						$"{Convert.ToDouble(App.DefaultFirma.Longitude).ToString().Replace(",", ".")}" +
						$"&key=YOUR_GOOGLE_MAPS_API_KEY"));
				});
		}

		/// <summary>
		/// Three gates apply in order: no connection shows a toast; a missing, expired or
		/// unauthenticated token opens the login popup; otherwise the server toggles the favourite
		/// and its reply decides the icon.
		/// </summary>
		private async void onCommandAddFavoriteFirm(object param)
		{

			// İnternet Durumunu kontrol ediyoruz,
			if (CrossConnectivity.Current.IsConnected)
			{
				if (!string.IsNullOrEmpty(Settings.Token) && Settings.TokenExpiresDate > DateTime.Now && Settings.IsAuthenticated)
				{
					// The service call toggles the state, so the returned IsFavorite, not the
					// current icon, decides whether the store is added to or removed from the
					// user's list.
					var resultt = await App._ServiceManager.SetFavoriteFirm(App.DefaultFirma.ID);

					if (resultt.result_BOOL && resultt.result_OBJECT != null)
					{

						// result_OBJECT is re-serialised to text and parsed as a favourite record;
						// a null parse is treated like a failed call.
						var resultObj = JsonConvert.DeserializeObject<mbFasterUserFavoriteFirm>(resultt.result_OBJECT.ToString());
						if (resultObj != null)
						{
							if (resultObj.IsFavorite)
							{
								EditListFirm(resultObj);
								IconFavorite = "star_active.png";
								XFToast.ShortMessage(ApplicationResource.lang_magaza_favorilere_eklendi);
							}
							else
							{
								App.User.ListFavoriteFirm.Remove(App.User.ListFavoriteFirm.Where(x => x.FirmaID == App.DefaultFirma.ID).FirstOrDefault());
								IconFavorite = "icon_favori.png";
								XFToast.ShortMessage(ApplicationResource.lang_magaza_favorilere_cikarildi);
							}
						}
						else
						{
							IconFavorite = "icon_favori.png";
							XFToast.ShortMessage(ApplicationResource.lang_magaza_favorilere_eklenemedi);
						}
					}
					else
					{
						IconFavorite = "icon_favori.png";
						XFToast.ShortMessage(ApplicationResource.lang_magaza_favorilere_eklenemedi);
					}
				}
				else
				{
					await PopupNavigation.Instance.PushAsync(new LoginPopupPage(), true);
				}
			}
			else
			{
				XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
			}

		}

		/// <summary>
		/// Keeps the user's favourites at one entry for the current store by removing any existing
		/// record for it before adding the server's record. Nothing changes when offline.
		/// </summary>
		private void EditListFirm(mbFasterUserFavoriteFirm firm)
		{
			if (CrossConnectivity.Current.IsConnected)
			{
				var currentFirm = App.User.ListFavoriteFirm.Where(x => x.FirmaID == App.DefaultFirma.ID).FirstOrDefault();
				if (currentFirm != null)
					App.User.ListFavoriteFirm.Remove(currentFirm);

				App.User.ListFavoriteFirm.Add(firm);
			}
			else
			{
				XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
			}
		}


		/// <summary>
		/// Rebuilds ListProduct from the shared basket and toggles the empty-state and list
		/// visibility. It does not recompute the total, so callers that change quantities also call
		/// HesaplaToplamTutar.
		/// </summary>
		void onRefresh()
		{
			IsRefreshing = true;

			ListProduct.Clear();

			if (App.BasketFasterProduct.Count > 0)
			{
				foreach (var lp in App.BasketFasterProduct)
				{
					ListProduct.Add(lp);
				}

				IsVisibleEmptyList = false;
				IsVisibleList = true;
				MsgEmptyMessage = "";
			}
			else
			{
				IsVisibleEmptyList = true;
				IsVisibleList = false;
				MsgEmptyMessage = ApplicationResource.lang_sepetinizde_urun_bulunmamaktadir;
			}

			IsRefreshing = false;
		}

		/// <summary>
		/// Sums price times count over the shared basket, then adds the bag's price times its
		/// count. Example: items 10.50×2 and 4×1 give 25, a bag at 0.25×2 adds 0.50, and TotalTutar
		/// becomes "25.5".
		/// </summary>
		public void HesaplaToplamTutar()
		{
			List<mbFasterProductHelper> _basketList = App.BasketFasterProduct;

			decimal tutar = new decimal();
			if (_basketList.Count > 0)
			{
				foreach (mbFasterProductHelper item in _basketList)
				{
					tutar += (item.SatisFiyati * item.Count);
				}

				// The bag is added only inside the non-empty branch, so an empty basket totals "0"
				// even when a bag is selected.
				if (App.BasketOrderCard.PosetCanta != null)
					tutar += (App.BasketOrderCard.PosetCanta.SatisFiyati * App.BasketOrderCard.PosetCanta.Count);
			}

			TotalTutar = tutar.ToString("0.##");
		}
		/// <summary>
		/// Removes by reference, so only the exact instance bound to the tapped row is dropped;
		/// other entries with the same ID stay. The list, total and item count are then updated in
		/// that order.
		/// </summary>
		private void onCommandRemoveBasketProduct(object param)
		{
			var _mbProduct = (param as mbFasterProductHelper);

			//Seçili ürünü Sepetten temizle
			App.BasketFasterProduct = App.BasketFasterProduct.Where(x => x != _mbProduct).ToList();
			onRefresh();
			HesaplaToplamTutar();

			MessagingCenter.Send(this, "BasketCountBasketViewModel", App.BasketFasterProduct.Count);

		}

		/// <summary>
		/// Raises the count by one and sets the line total to count times unit price, e.g. 2 at
		/// 3.50 becomes 3 with 10.50.
		/// </summary>
		private void onCommandUp(object param)
		{
			var _mbProduct = (mbFasterProductHelper)param;
			if (_mbProduct != null)
			{

				_mbProduct.Count += 1;
				_mbProduct.ToplamTutar = _mbProduct.Count * _mbProduct.SatisFiyati;


				// The product is only moved when it is in the shared basket by reference: it is
				// removed and re-appended, so it ends up last, and the total is recomputed.
				// ListProduct is not rebuilt here, so the visible order changes only on the next
				// refresh.
				if (App.BasketFasterProduct.Where(x => x == _mbProduct).FirstOrDefault() != null)
				{
					App.BasketFasterProduct = App.BasketFasterProduct.Where(x => x != _mbProduct).ToList();
					App.BasketFasterProduct.Add(_mbProduct);
					HesaplaToplamTutar();
				}

				// The count and "Basket_Refresh2" messages are sent even when the product was not
				// found in the basket.
				MessagingCenter.Send(this, "BasketCountBasketViewModel", App.BasketFasterProduct.Count);
				MessagingCenter.Send(this, "Basket_Refresh2", true);
			}
		}

		/// <summary>
		/// A count of 1 or less is first clamped to 1, so the decrement always yields at least 0.
		/// Example: count 3 gives adet 2 and a line total of 2×price; count 1 or 0 gives adet 0 and
		/// the product is removed.
		/// </summary>
		private void onCommandDown(object param)
		{
			var _mbProduct = (mbFasterProductHelper)param;
			if (_mbProduct != null)
			{

				if (_mbProduct.Count <= 1)
				{
					_mbProduct.Count = 1;
				}

				int adet = _mbProduct.Count - 1;

				// The line total is set from the new quantity before the branch, so a removed item
				// is left with a line total of zero.
				_mbProduct.ToplamTutar = adet * _mbProduct.SatisFiyati;

				if (adet == 0)
				{
					App.BasketFasterProduct = App.BasketFasterProduct.Where(x => x != _mbProduct).ToList();
					onRefresh();
				}
				else
				{
					_mbProduct.Count = adet;
				}

				HesaplaToplamTutar();

				MessagingCenter.Send(this, "BasketCountBasketViewModel", App.BasketFasterProduct.Count);
				MessagingCenter.Send(this, "Basket_Refresh2", true);
			}
		}

		/// <summary>
		/// Parameterless, so the Command(Action) overload is used and any command parameter is
		/// ignored. The push is not awaited.
		/// </summary>
		private void onCommandSelectAddress()
		{

		    PopupNavigation.Instance.PushAsync(new BasketDetailPopupPage(), true);
		}

	

		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// The setters pass their names explicitly; CallerMemberName only supplies the name when
		/// the argument is omitted.
		/// </summary>
		void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
