/*
 * Shows the product bound as BindingContext for the firm in App.DefaultFirma, with a favourite
 * toggle for that firm, a search popup and map directions. Navigation works by swapping
 * Application.Current.MainPage instead of using a navigation stack: the constructor captures
 * App.OldPageCP as the page to return to, and handlers that open other screens first set
 * App.OldPageCP to this page. Favourite state lives in App.User.ListFavoriteFirm, which the
 * constructor reads to pick the star icon and the favourite tap handler updates after the server
 * replies.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Zalvaren.Dratalio.Mobile.App.Models;

using Rg.Plugins.Popup.Services;
using Newtonsoft.Json;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Application = Xamarin.Forms.Application;
using Plugin.Connectivity;

namespace Zalvaren.Dratalio.Mobile.App.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OpportunityDetailPage : ContentPage {
		/// <summary>
		/// Captured once at construction, so later writes to App.OldPageCP, including this page's
		/// own handlers setting it to this, do not change where back goes.
		/// </summary>
		ContentPage _oldPage;

		public OpportunityDetailPage(mbFasterOppProduct oppProduct) {
			InitializeComponent();
			On<iOS>().SetUseSafeArea(true);
			_oldPage = App.OldPageCP;

			BindingContext = oppProduct;

			// With no firm ID above zero, the firm name and the favourite controls keep their XAML
			// state.
			if (App.DefaultFirma.ID > 0) {
				lblFirmaName.Text = App.DefaultFirma.Adi;

				// Üye girişi yapılmış ve beğendiğim mağaza bilgisi gelmiş ise
				if(App.User != null && App.User.ID > 0) { 
					// A signed-in user with a null favourites list leaves slFavorite as the XAML
					// declares it.
					if (App.User.ListFavoriteFirm != null) {
						slFavorite.IsVisible = true;
						slFavorite.IsEnabled = true;
						// For example, if the list holds an entry whose FirmaID equals
						// DefaultFirma.ID, the active star is shown; otherwise the plain icon is
						// shown.
						if (App.User.ListFavoriteFirm.Where(x => x.FirmaID == App.DefaultFirma.ID).FirstOrDefault() != null) {
							imgFavorite.Source = "star_active.png";
						}
						else {
							imgFavorite.Source = "icon_favori.png";
						}
					}
				}
				else {
					// Without a signed-in user the favourite toggle is hidden and cannot be
					// tapped.
					slFavorite.IsVisible = false;
					slFavorite.IsEnabled = false;
				}
			}

			// Only the topmost popup is removed, and the call is not awaited.
			if (PopupNavigation.Instance.PopupStack.Count > 0)
			{
				PopupNavigation.Instance.PopAsync();
			}
		}


		protected override bool OnBackButtonPressed() {
			if(PopupNavigation.Instance.PopupStack.Count > 0)
			{
				PopupNavigation.Instance.PopAsync();
			}

			// Returning true stops the platform's own back navigation. MainPage is swapped back to
			// the page that opened this one (App.OldPageCP at that time) instead.
			Application.Current.MainPage = _oldPage;

			return true;
		}


		/// <summary>
		/// Requires a connection and a non-empty, unexpired token with IsAuthenticated set;
		/// otherwise it opens the login popup. The icon and the list follow result.IsFavorite from
		/// the server, not the icon shown before the tap.
		/// </summary>
		private async void AddRemoveFavori_Tapped(object sender, EventArgs e) {
			if (CrossConnectivity.Current.IsConnected) {
				if ((!string.IsNullOrEmpty(Settings.Token) && Settings.TokenExpiresDate > DateTime.Now) && Settings.IsAuthenticated == true) {

					mbActionResult md = await App._ServiceManager.SetFavoriteFirm(App.DefaultFirma.ID);
					if (md.result_BOOL && md.result_OBJECT != null) {

						// result_OBJECT is turned back into text and deserialized, so it must hold
						// the JSON of a user favourite firm.
						mbFasterUserFavoriteFirm result = JsonConvert.DeserializeObject<mbFasterUserFavoriteFirm>(md.result_OBJECT.ToString());
						if (result != null) {
							if (result.IsFavorite) {
								EditListFirm(result);
								imgFavorite.Source = "star_active.png";
								XFToast.ShortMessage(Zalvaren.Dratalio.Mobile.App.Language.ApplicationResource.lang_magaza_favorilere_eklendi);
							}
							else {
								// Removes only the first entry matching the default firm.
								App.User.ListFavoriteFirm.Remove(App.User.ListFavoriteFirm.Where(x => x.FirmaID == App.DefaultFirma.ID).FirstOrDefault());
								imgFavorite.Source = "icon_favori.png";
								XFToast.ShortMessage(Zalvaren.Dratalio.Mobile.App.Language.ApplicationResource.lang_magaza_favorilere_cikarildi);
							}
						}
						else {
							imgFavorite.Source = "icon_favori.png";
							XFToast.ShortMessage(Zalvaren.Dratalio.Mobile.App.Language.ApplicationResource.lang_magaza_favorilere_eklenemedi);
						}
					}
					else {
						imgFavorite.Source = "icon_favori.png";
						XFToast.ShortMessage(Zalvaren.Dratalio.Mobile.App.Language.ApplicationResource.lang_magaza_favorilere_eklenemedi);
					}
				}
				else {
					// Set before the popup opens, so code that later reads App.OldPageCP gets this
					// page.
					App.OldPageCP = this;
					await PopupNavigation.Instance.PushAsync(new Views.PopupPage.LoginPopupPage());
				}
			}
			else {
				XFToast.LongMessage(Zalvaren.Dratalio.Mobile.App.Language.ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
			}
		}


		private async void ImgSearch_Tapped(object sender, EventArgs e) {
			App.OldPageCP = this;
			await PopupNavigation.Instance.PushAsync(new PopupPage.SearchPage());
		}


		/// <summary>
		/// Grows the icon to 1.2 over 200 ms, closes the top popup, swaps MainPage to the captured
		/// page, then shrinks the icon back.
		/// </summary>
		private async void BtnBack_Clicked(object sender, EventArgs e) {
			await btnBackImage.ScaleTo(1.2, 200, Easing.Linear);
			if(PopupNavigation.Instance.PopupStack.Count > 0)
			{
				await PopupNavigation.Instance.PopAsync();
			}
			Application.Current.MainPage = _oldPage;
			await btnBackImage.ScaleTo(1.0, 200, Easing.Linear);
		}


		/// <summary>
		/// Removes the first entry with the default firm's ID, then appends the server's copy, so
		/// that entry is replaced rather than duplicated. Offline, the list is left unchanged and a
		/// toast is shown.
		/// </summary>
		private void EditListFirm(mbFasterUserFavoriteFirm firm) {
			if (CrossConnectivity.Current.IsConnected) {
				mbFasterUserFavoriteFirm lnq = App.User.ListFavoriteFirm.Where(x => x.FirmaID == App.DefaultFirma.ID).FirstOrDefault();
				if (lnq != null) {
					App.User.ListFavoriteFirm.Remove(lnq);
				}
				App.User.ListFavoriteFirm.Add(firm);
			}
			else {
				XFToast.LongMessage(Zalvaren.Dratalio.Mobile.App.Language.ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
			}
		}


		private void gridMapLocation_Tapped(object sender, EventArgs e) {
			if (CrossConnectivity.Current.IsConnected) {
				App.OldPageCP = this;
				Device.OnPlatform(
					iOS: () => {
						// ToString uses the current culture, so a value such as 41,0082 in a
						// comma-decimal culture becomes 41.0082 before it goes into the URL.
						Device.OpenUri(new Uri("http://maps.apple.com/maps/dir/?api=1&origin=" + App.DefaultPosition.Latitude.ToString().Replace(",", ".") + "," + App.DefaultPosition.Longitude.ToString().Replace(",", ".") + "&destination=" + Convert.ToDouble(App.DefaultFirma.Latitude).ToString().Replace(",", ".") + "," + Convert.ToDouble(App.DefaultFirma.Longitude).ToString().Replace(",", ".") + "&key=YOUR_GOOGLE_MAPS_API_KEY"));
					},
					Android: () => {
						Device.OpenUri(new Uri("https://www.google.com/maps/dir/?api=1&origin=" + App.DefaultPosition.Latitude.ToString().Replace(",", ".") + "," + App.DefaultPosition.Longitude.ToString().Replace(",", ".") + "&destination=" + Convert.ToDouble(App.DefaultFirma.Latitude).ToString().Replace(",", ".") + "," + Convert.ToDouble(App.DefaultFirma.Longitude).ToString().Replace(",", ".") + "&key=YOUR_GOOGLE_MAPS_API_KEY"));
					}
				);
			}
			else {
				XFToast.LongMessage(Zalvaren.Dratalio.Mobile.App.Language.ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
			}
		}
	}
}
