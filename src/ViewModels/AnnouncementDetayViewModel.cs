/*
 * Supplies the bindable state and commands for a screen that shows one announcement of the current
 * firm. The constructor sets the header icons and visibility flags, and reads App.DefaultFirma and
 * App.User to decide whether the favorite button is enabled and which star icon it shows. It then
 * copies the announcement's image path, title and text, or switches to an empty-state message when
 * none is given. The four commands act on shared static App state: back restores App.OldPageCP,
 * search opens a popup, map opens directions from App.DefaultPosition to the firm, and favorite
 * toggles the firm through App._ServiceManager and mirrors the result into
 * App.User.ListFavoriteFirm.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Zalvaren.Dratalio.Mobile.App.Models;
using Xamarin.Forms;
using Plugin.Connectivity;
using Zalvaren.Dratalio.Mobile.App.Language;
using Rg.Plugins.Popup.Services;
using Zalvaren.Dratalio.Mobile.App.Views.PopupPage;
using Newtonsoft.Json;
using Zalvaren.Dratalio.Mobile.App.Helper;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Essentials;

namespace Zalvaren.Dratalio.Mobile.App.ViewModels
{
    public class AnnouncementDetayViewModel : INotifyPropertyChanged
    {
        #region Command
        /// <summary>
        /// Backing fields for the header commands; the constructor assigns these fields directly
        /// rather than going through the public properties.
        /// </summary>
        ICommand commandFavoriFirma;
        ICommand commandSearch;
        ICommand commandBackButtton;
        ICommand commandMapLocation;

        public ICommand CommandFavoriFirma
        {
            get => commandFavoriFirma; set
            {

                if (commandFavoriFirma == null)
                    return;

                commandFavoriFirma = value;
            }
        }

        public ICommand CommandSearch
        {
            get => commandSearch; set
            {

                if (commandSearch == null)
                    return;

                commandSearch = value;
            }
        }

        public ICommand CommandBackButton
        {
            get => commandBackButtton; set
            {

                if (commandBackButtton == null)
                    return;

                commandBackButtton = value;
            }
        }

        public ICommand CommandMapLocation
        {
            get => commandMapLocation; set
            {

                if (commandMapLocation == null)
                    return;

                commandMapLocation = value;
            }
        }
        #endregion

        #region Bindable Properties
        /// <summary>
        /// Each bindable value is stored in a private auto-property, and its public wrapper raises
        /// PropertyChanged on every set without comparing old and new values, so assigning the same
        /// value still makes the view refresh.
        /// </summary>
        string _firmName { get; set; }

        public string FirmName
        {
            get => _firmName; set
            {
                this._firmName = value;
                OnPropertyChanged(nameof(FirmName));
            }
        }
        string _iconBackButton { get; set; }

        public string IconBackButton
        {
            get => _iconBackButton; set
            {
                this._iconBackButton = value;
                OnPropertyChanged(nameof(IconBackButton));
            }
        }
        bool _isVisibleBackButton { get; set; }

        public bool IsVisibleBackButton
        {
            get => _isVisibleBackButton; set
            {
                this._isVisibleBackButton = value;
                OnPropertyChanged(nameof(IsVisibleBackButton));
            }
        }

        string _iconFavorite { get; set; }

        public string IconFavorite
        {
            get => _iconFavorite; set
            {
                this._iconFavorite = value;
                OnPropertyChanged(nameof(IconFavorite));
            }
        }

        bool _isVisibleFavorite { get; set; }

        public bool IsVisibleFavorite
        {
            get => _isVisibleFavorite; set
            {
                this._isVisibleFavorite = value;
                OnPropertyChanged(nameof(IsVisibleFavorite));
            }
        }

        bool _isEnableFavorite { get; set; }

        public bool IsEnableFavorite
        {
            get => _isEnableFavorite; set
            {
                this._isEnableFavorite = value;
                OnPropertyChanged(nameof(IsEnableFavorite));
            }
        }

        string _iconSearch { get; set; }

        public string IconSearch
        {
            get => _iconSearch; set
            {
                this._iconSearch = value;
                OnPropertyChanged(nameof(IconSearch));
            }
        }

        bool _isVisibleSearch { get; set; }

        public bool IsVisibleSearch
        {
            get => _isVisibleSearch; set
            {
                this._isVisibleSearch = value;
                OnPropertyChanged(nameof(IsVisibleSearch));
            }
        }

        string _iconMapLocation { get; set; }

        public string IconMapLocation
        {
            get => _iconMapLocation; set
            {
                this._iconMapLocation = value;
                OnPropertyChanged(nameof(IconMapLocation));
            }
        }

        bool _isVisibleMapLocation { get; set; }

        public bool IsVisibleMapLocation
        {
            get => _isVisibleMapLocation; set
            {
                this._isVisibleMapLocation = value;
                OnPropertyChanged(nameof(IsVisibleMapLocation));
            }
        }

        string _duyuruResim { get; set; }

        public string DuyuruResim
        {
            get => _duyuruResim; set
            {
                this._duyuruResim = value;
                OnPropertyChanged(nameof(DuyuruResim));
            }
        }

        string _duyuruBaslik { get; set; }

        public string DuyuruBaslik
        {
            get => _duyuruBaslik; set
            {
                this._duyuruBaslik = value;
                OnPropertyChanged(nameof(DuyuruBaslik));
            }
        }

        string _duyuruAciklama { get; set; }

        public string DuyuruAciklama
        {
            get => _duyuruAciklama; set
            {
                this._duyuruAciklama = value;
                OnPropertyChanged(nameof(DuyuruAciklama));
            }
        }

        bool _isVisibleEmptyList { get; set; }

        public bool IsVisibleEmptyList
        {
            get => _isVisibleEmptyList; set
            {
                this._isVisibleEmptyList = value;
                OnPropertyChanged(nameof(IsVisibleEmptyList));
            }
        }

        bool _isVisibleList { get; set; }

        public bool IsVisibleList
        {
            get => _isVisibleList; set
            {
                this._isVisibleList = value;
                OnPropertyChanged(nameof(IsVisibleList));
            }
        }


        string _msgEmptyMessage { get; set; }

        public string MsgEmptyMessage
        {
            get => _msgEmptyMessage; set
            {
                this._msgEmptyMessage = value;
                OnPropertyChanged(nameof(MsgEmptyMessage));
            }
        }
        #endregion

        /// <summary>
        /// mb may be null, and null selects the empty state instead of the announcement view. The
        /// favorite button stays disabled with the plain icon unless three things hold: a firm is
        /// selected (ID above 0), a user is signed in (ID above 0), and the user's favorites list
        /// is loaded (non-null).
        /// </summary>
        public AnnouncementDetayViewModel(mbFasterAnnouncement mb)
        {
            this.FirmName = "";
            this.IconBackButton = "icon_back.png";
            this.IconFavorite = "icon_favori.png";
            this.IconMapLocation = "icon_map_location.png";
            this.IconSearch = "icon_arama.png";
            this.IsEnableFavorite = false;
            this.IsVisibleBackButton = true;
            this.IsVisibleFavorite = true;
            this.IsVisibleMapLocation = true;
            this.IsVisibleSearch = true;

            // Commands are created before the firm and announcement checks, so all four buttons
            // have handlers even when the empty state is shown.
            commandBackButtton = new Command(onCommandBackButton);
            commandFavoriFirma = new Command(onCommandAddFavoriteFirm);
            commandSearch = new Command(onCommandSearch);
            commandMapLocation = new Command(onCommandMapLocation);

            if (App.DefaultFirma.ID >0)
            {
                this.FirmName = App.DefaultFirma.Adi;
                if (App.User != null && App.User.ID>0)
                {
                    if (App.User.ListFavoriteFirm != null)
                    {
                        IsEnableFavorite = true;
                        // The star is active when any entry in the user's favorites has a FirmaID
                        // equal to the current firm's ID; for example, with favorites for firms 3
                        // and 7 and DefaultFirma.ID 7, star_active.png is shown.
                        if (App.User.ListFavoriteFirm.Where(x => x.FirmaID == App.DefaultFirma.ID).FirstOrDefault() != null)
                        {
                            this.IconFavorite = "star_active.png";
                        }
                        else
                        {
                            this.IconFavorite = "icon_favori.png";
                        }
                    }

                }
            }
            // Exactly one of IsVisibleList and IsVisibleEmptyList ends up true, so the view shows
            // either the announcement or the message, never both.
            if (mb!=null)
            {
                this.DuyuruResim = mb.DuyuruResmiPath;
                this.DuyuruBaslik = mb.Baslik;
                this.DuyuruAciklama = mb.Duyuru;
                this.IsVisibleList = true;
                this.IsVisibleEmptyList = false;
                this.MsgEmptyMessage = "";

            }
            else
            {
                this.IsVisibleList = false;
                this.IsVisibleEmptyList = true;
                this.MsgEmptyMessage = ApplicationResource.lang_magazaya_ait_duyuru_bulunamadi;
            }

        }

        /// <summary>
        /// Closes at most one popup, the topmost, even if several are stacked. Checking the count
        /// first avoids popping when no popup is open. It then replaces the application's root page
        /// with App.OldPageCP.
        /// </summary>
        async void onCommandBackButton(object param)
        {
            if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            }

            Xamarin.Forms.Application.Current.MainPage = App.OldPageCP;
        }
        void onCommandSearch(object param)
        {
            // The push is not awaited, so the command returns before the popup has finished
            // appearing.
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new SearchPage());
        }


        void onCommandMapLocation(object param)
        {


            // Device.OnPlatform runs only the delegate for the current platform; on a platform
            // other than iOS or Android neither delegate runs and nothing opens.
            Device.OnPlatform(  
                iOS: () =>
                {
                    Device.OpenUri(new Uri("http://maps.apple.com/maps/dir/?" +
                       "api=1&" +
                       "origin=" + App.DefaultPosition.Latitude.ToString().Replace(",", ".") + "," + App.DefaultPosition.Longitude.ToString().Replace(",", ".") + "&" +
                       "destination=" + Convert.ToDouble(App.DefaultFirma.Latitude).ToString().Replace(",", ".") + "," + Convert.ToDouble(App.DefaultFirma.Longitude).ToString().Replace(",", ".") +
                       "&key=YOUR_GOOGLE_MAPS_API_KEY"));

                },
                Android: () =>
                {
                    // The same origin and destination string, formatted the same way, but sent to
                    // Google Maps directions on Android.
                    Device.OpenUri(new Uri("https://www.google.com/maps/dir/?" +
                        "api=1&" +
                        "origin=" + App.DefaultPosition.Latitude.ToString().Replace(",", ".") + "," + App.DefaultPosition.Longitude.ToString().Replace(",", ".") + "&" +
                        "destination=" + Convert.ToDouble(App.DefaultFirma.Latitude).ToString().Replace(",", ".") + "," + Convert.ToDouble(App.DefaultFirma.Longitude).ToString().Replace(",", ".") +
                        "&key=YOUR_GOOGLE_MAPS_API_KEY"));

                });


        }

        /// <summary>
        /// Toggles the current firm as a favorite. It needs a network connection, otherwise it
        /// shows a toast. It also needs a non-empty token that has not expired with IsAuthenticated
        /// set, otherwise it opens the login popup. The server decides the new state, and any
        /// failed or empty reply leaves the plain star and shows a failure toast.
        /// </summary>
        async void onCommandAddFavoriteFirm(object param)
        {

            if (CrossConnectivity.Current.IsConnected)
            {
                if (!string.IsNullOrEmpty(Settings.Token) && Settings.TokenExpiresDate > DateTime.Now && Settings.IsAuthenticated)
                {
                    mbActionResult rtnGet = await App._ServiceManager.SetFavoriteFirm(App.DefaultFirma.ID);
                    if (rtnGet.result_BOOL && rtnGet.result_OBJECT != null)
                    {
                        // result_OBJECT is turned back into a JSON string with ToString and
                        // deserialized, so the object's string form must be the JSON of an
                        // mbFasterUserFavoriteFirm.
                        var deserialized = JsonConvert.DeserializeObject<mbFasterUserFavoriteFirm>(rtnGet.result_OBJECT.ToString());

                        if (deserialized != null)
                        {
                            if (deserialized.IsFavorite)
                            {
                                // IsFavorite true means the server now records the firm as a
                                // favorite, so the local list gets the server's copy before the
                                // star is switched on.
                                EditListFirm(deserialized);
                                this.IconFavorite = "star_active.png";
                                XFToast.ShortMessage(ApplicationResource.lang_magaza_favorilere_eklendi);
                            }
                            else
                            {
                                // IsFavorite false means the server removed it; only the first
                                // local entry with this firm's ID is removed.
                                App.User.ListFavoriteFirm.Remove(App.User.ListFavoriteFirm.Where(x => x.FirmaID == App.DefaultFirma.ID).FirstOrDefault());
                                this.IconFavorite = "icon_favori.png";
                                XFToast.ShortMessage(ApplicationResource.lang_magaza_favorilere_cikarildi);
                            }

                        }
                        else
                        {
                            this.IconFavorite = "icon_favori.png";
                            XFToast.ShortMessage(ApplicationResource.lang_magaza_favorilere_eklenemedi);
                        }

                    }
                    else
                    {
                        this.IconFavorite = "icon_favori.png";
                        XFToast.ShortMessage(ApplicationResource.lang_magaza_favorilere_eklenemedi);
                    }
                }
                else
                {
                    //Giriş sayfası buraya gelecek
                    await PopupNavigation.Instance.PushAsync(new LoginPopupPage());
                }

            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }

        }

        /// <summary>
        /// Keeps the favorites list in step with the server by removing the existing entry for the
        /// current firm and then adding the server's copy. This path leaves at most one entry per
        /// firm and places the new entry at the end of the list. Only the first match is removed.
        /// When there is no connection, it shows a toast and leaves the list unchanged.
        /// </summary>
        void EditListFirm(mbFasterUserFavoriteFirm firm)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // Varolan firma kaldırılarak tekrar eklenmekte.
                mbFasterUserFavoriteFirm removeableItem = App.User.ListFavoriteFirm.Where(x => x.FirmaID == App.DefaultFirma.ID).FirstOrDefault();
                if (removeableItem != null)
                {
                    App.User.ListFavoriteFirm.Remove(removeableItem);
                }
                App.User.ListFavoriteFirm.Add(firm);
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }

        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// propertyName defaults to the caller's member name, but every setter here passes nameof
        /// explicitly, so the raised name is always the public property.
        /// </summary>
        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
