/*
 * Lets the user choose offline or online payment for the default firm, and add or remove that firm
 * as a favourite. Each payment choice opens a PayListPopupPage, with true for online and false for
 * offline. The constructor copies App.OldPageCP into _oldPage first. The search, login and map
 * taps later set App.OldPageCP to this page, so the copy keeps the page to return to. Favourite
 * results from the service are written into App.User.ListFavoriteFirm, which holds the favourite
 * state in memory.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.ViewModels;
using Zalvaren.Dratalio.Mobile.App.Views.PopupPage;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;
namespace Zalvaren.Dratalio.Mobile.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentTypePage : ContentPage
    {
        /// <summary>
        /// Page that both back paths restore. It is set once, in the constructor.
        /// </summary>
        ContentPage _oldPage;

        public PaymentTypePage()
        {
            InitializeComponent();
            _oldPage = App.OldPageCP;
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);

            // Firm details and the favourite toggle are set up only when a default firm with an ID
            // above zero is set. With no user, or a user whose ID is not positive, the toggle is
            // hidden and disabled.
            if (App.DefaultFirma.ID > 0)
            {
                lblFirmaName.Text = App.DefaultFirma.Adi;
                if (App.User != null && App.User.ID > 0)
                {
                    if (App.User.ListFavoriteFirm != null && App.User.ListFavoriteFirm.Count > 0)
                    {
                        slFavorite.IsVisible = true;
                        slFavorite.IsEnabled = true;

                        // A star shows whether the user's favourite list already has an entry
                        // whose FirmaID matches the default firm.
                        if (App.User.ListFavoriteFirm.Where(x => x.FirmaID == App.DefaultFirma.ID).FirstOrDefault() != null)
                        {
                            imgFavorite.Source = "star_active.png";
                        }
                        else
                        {
                            imgFavorite.Source = "icon_favori.png";
                        }
                    }
                }
                else
                {
                    slFavorite.IsVisible = false;
                    slFavorite.IsEnabled = false;
                }
            }

            if (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync();

            // The online option is visible only if at least one payment type in
            // App.ListPaymentType has IsOnline set to true.
            if (App.ListPaymentType.Where(x => x.IsOnline == true).ToList().Count > 0)
            {
                fPaymentOnline.IsVisible = true;
            }
            else
            {
                fPaymentOnline.IsVisible = false;
            }

            // When BitisZamaniDakika is zero, the online payment list (true) opens right away,
            // without a tap.
            if (App.DefaultSiparisTeslimatZamani.BitisZamaniDakika == 0)
            {
                PopupNavigation.Instance.PushAsync(new PayListPopupPage(true));
            }

            // Sends false under this key to any subscriber that listens with PaymentTypePage as
            // the sender type.
            MessagingCenter.Send<PaymentTypePage, Boolean>(this, "BasketToplamTutar_PaymentTypePage", false);
        }

        private async void Tapped_PaymentOffline(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PushAsync(new PayListPopupPage(false));
        }

        private async void Tapped_PaymentOnline(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PushAsync(new PayListPopupPage(true));
        }

        /// <summary>
        /// Returning true stops the platform's own back handling. The page saved in the constructor
        /// becomes the main page again.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync();

            Application.Current.MainPage = _oldPage;
            return true;
        }

        private async void AddRemoveFavori_Tapped(object sender, EventArgs e)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // The service is called only with a non-empty token that has not expired and an
                // authenticated setting. Otherwise this page is saved as App.OldPageCP and the
                // login popup opens.
                if (!string.IsNullOrEmpty(Settings.Token) && Settings.TokenExpiresDate > DateTime.Now && Settings.IsAuthenticated)
                {
                    var result = await App._ServiceManager.SetFavoriteFirm(App.DefaultFirma.ID);

                    // Every failure path shows the plain icon and the same "could not add" toast.
                    // This covers a false result, an empty result object, or an object that
                    // deserializes to null.
                    if (result.result_BOOL)
                    {
                        if (result.result_OBJECT != null)
                        {
                            // result_OBJECT is turned back into a string and parsed as JSON.
                            // IsFavorite then decides whether the firm was added or removed.
                            var _firm = JsonConvert.DeserializeObject<mbFasterUserFavoriteFirm>(result.result_OBJECT.ToString());
                            if (_firm != null)
                            {
                                if (_firm.IsFavorite)
                                {
                                    // The server's returned firm object replaces the local entry,
                                    // so the list matches the server's state.
                                    EditListFirm(_firm);
                                    imgFavorite.Source = "star_active.png";
                                    XFToast.ShortMessage(ApplicationResource.lang_magaza_favorilere_eklendi);
                                }
                                else
                                {
                                    // On removal, the first entry matching the default firm's ID
                                    // is taken out of the local list.
                                    App.User.ListFavoriteFirm.Remove(App.User.ListFavoriteFirm.Where(x => x.FirmaID == App.DefaultFirma.ID).FirstOrDefault());
                                    imgFavorite.Source = "icon_favori.png";
                                    XFToast.ShortMessage(ApplicationResource.lang_magaza_favorilere_cikarildi);
                                }
                            }
                            else
                            {
                                imgFavorite.Source = "icon_favori.png";
                                XFToast.ShortMessage(ApplicationResource.lang_magaza_favorilere_eklenemedi);
                            }
                        }
                        else
                        {
                            imgFavorite.Source = "icon_favori.png";
                            XFToast.ShortMessage(ApplicationResource.lang_magaza_favorilere_eklenemedi);
                        }
                    }
                    else
                    {
                        imgFavorite.Source = "icon_favori.png";
                        XFToast.ShortMessage(ApplicationResource.lang_magaza_favorilere_eklenemedi);
                    }
                }
                else
                {
                    App.OldPageCP = this;
                    await PopupNavigation.Instance.PushAsync(new LoginPopupPage());
                }
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }

        private async void ImgSearch_Tapped(object sender, EventArgs e)
        {
            App.OldPageCP = this;
            await PopupNavigation.Instance.PushAsync(new SearchPage());
        }

        private async void BtnBack_Clicked(object sender, EventArgs e)
        {
            // The button grows to 1.2 over 200 ms. The top popup is popped and awaited before the
            // main page changes. The button then shrinks back to 1.0.
            await btnBackImage.ScaleTo(1.2, 200, Easing.Linear);
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                await PopupNavigation.Instance.PopAsync();

            Application.Current.MainPage = _oldPage;
            await btnBackImage.ScaleTo(1.0, 200, Easing.Linear);
        }

        /// <summary>
        /// Removes the first entry for the default firm's ID, then adds the given firm. This keeps
        /// one entry for that firm instead of a duplicate. Nothing changes while offline, and a
        /// toast is shown instead.
        /// </summary>
        void EditListFirm(mbFasterUserFavoriteFirm firm)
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

        private void gridMapLocation_Tapped(object sender, EventArgs e)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // This page is stored as App.OldPageCP before the map opens outside the app.
                App.OldPageCP = this;

                Device.OnPlatform(
                iOS: () =>
                {
                    Device.OpenUri(new Uri("http://maps.apple.com/maps/dir/?api=1&origin=" + App.DefaultPosition.Latitude.ToString().Replace(",", ".") + "," + App.DefaultPosition.Longitude.ToString().Replace(",", ".") + "&destination=" + Convert.ToDouble(App.DefaultFirma.Latitude).ToString().Replace(",", ".") + "," + Convert.ToDouble(App.DefaultFirma.Longitude).ToString().Replace(",", ".") + "&key=YOUR_GOOGLE_MAPS_API_KEY"));
                },
                Android: () =>
                {
                    // Android builds the same origin and destination query but opens a Google Maps
                    // directions URL.
                    Device.OpenUri(new Uri("https://www.google.com/maps/dir/?api=1&origin=" + App.DefaultPosition.Latitude.ToString().Replace(",", ".") + "," + App.DefaultPosition.Longitude.ToString().Replace(",", ".") + "&destination=" + Convert.ToDouble(App.DefaultFirma.Latitude).ToString().Replace(",", ".") + "," + Convert.ToDouble(App.DefaultFirma.Longitude).ToString().Replace(",", ".") + "&key=YOUR_GOOGLE_MAPS_API_KEY"));
                });
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }
    }
}
