/*
 * Drives a firm's announcement page: it loads the default firm's announcements into ListDuyuru and
 * toggles between the list and an empty-state message. It also offers commands to open an
 * announcement, refresh, search, route to the firm on a map and toggle the firm as a favourite.
 * State is shared through App: the default firm, the user and its favourite list, the current
 * position, the busy flag and OldPageCP. The constructor sets icons and visibility, starts the
 * first load, wires the commands and then derives the firm name and favourite state.
 */
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.Views;
using Zalvaren.Dratalio.Mobile.App.Views.PopupPage;
using Xamarin.Forms;

namespace Zalvaren.Dratalio.Mobile.App.ViewModels
{
    public class AnnouncementViewModel : INotifyPropertyChanged
    {
        private ICommand commandFavoriFirma;
        public ICommand CommandFavoriFirma
        {
            get { return commandFavoriFirma; }
            set { if (commandFavoriFirma == null) return; commandFavoriFirma = value; }
        }

        private ICommand commandSearch;
        public ICommand CommandSearch
        {
            get { return commandSearch; }
            set { if (commandSearch == null) return; commandSearch = value; }
        }

        private ICommand commandBackButtton;
        public ICommand CommandBackButton
        {
            get { return commandBackButtton; }
            set { if (commandBackButtton == null) return; commandBackButtton = value; }
        }

        private ICommand commandMapLocation;
        public ICommand CommandMapLocation
        {
            get { return commandMapLocation; }
            set { if (commandMapLocation == null) return; commandMapLocation = value; }
        }

        private ICommand commandRefresh;
        public ICommand CommandRefresh
        {
            get { return commandRefresh; }
            set { if (commandRefresh == null) return; commandRefresh = value; }
        }

        private ICommand commandDuyuru;
        public ICommand CommandDuyuru
        {
            get { return commandDuyuru; }
            set { if (commandDuyuru == null) return; commandDuyuru = value; }
        }

        private ObservableCollection<mbFasterAnnouncement> _listDuyuru;
        public ObservableCollection<mbFasterAnnouncement> ListDuyuru
        {
            get
            {
                if (_listDuyuru == null)
                {
                    _listDuyuru = new ObservableCollection<mbFasterAnnouncement>();
                }
                return _listDuyuru;
            }
            set
            {
                _listDuyuru = value;
            }
        }

        /// <summary>
        /// Bound to a pull-to-refresh indicator; it is raised around each load so the view can show
        /// progress.
        /// </summary>
        private bool _isRefreshing;
        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set
            {
                _isRefreshing = value;
                OnPropertyChanged("IsRefreshing");
            }
        }

        private string _firmName { get; set; }
        public string FirmName
        {
            get { return _firmName; }
            set
            {
                _firmName = value;
                OnPropertyChanged("FirmName");
            }
        }

        private string _iconBackButton { get; set; }
        public string IconBackButton
        {
            get { return _iconBackButton; }
            set
            {
                _iconBackButton = value;
                OnPropertyChanged("IconBackButton");
            }
        }

        private bool _isVisibleBackButton { get; set; }
        public bool IsVisibleBackButton
        {
            get { return _isVisibleBackButton; }
            set
            {
                _isVisibleBackButton = value;
                OnPropertyChanged("IsVisibleBackButton");
            }
        }

        private string _iconFavorite { get; set; }
        public string IconFavorite
        {
            get { return _iconFavorite; }
            set
            {
                _iconFavorite = value;
                OnPropertyChanged("IconFavorite");
            }
        }

        private bool _isVisibleFavorite { get; set; }
        public bool IsVisibleFavorite
        {
            get { return _isVisibleFavorite; }
            set
            {
                _isVisibleFavorite = value;
                OnPropertyChanged("IsVisibleFavorite");
            }
        }

        private bool _isEnableFavorite { get; set; }
        public bool IsEnableFavorite
        {
            get { return _isEnableFavorite; }
            set
            {
                _isEnableFavorite = value;
                OnPropertyChanged("IsEnableFavorite");
            }
        }

        private string _iconSearch { get; set; }
        public string IconSearch
        {
            get { return _iconSearch; }
            set
            {
                _iconSearch = value;
                OnPropertyChanged("IconSearch");
            }
        }

        private bool _isVisibleSearch { get; set; }
        public bool IsVisibleSearch
        {
            get { return _isVisibleSearch; }
            set
            {
                _isVisibleSearch = value;
                OnPropertyChanged("IsVisibleSearch");
            }
        }

        private string _iconMapLocation { get; set; }
        public string IconMapLocation
        {
            get { return _iconMapLocation; }
            set
            {
                _iconMapLocation = value;
                OnPropertyChanged("IconMapLocation");
            }
        }

        private bool _isVisibleMapLocation { get; set; }
        public bool IsVisibleMapLocation
        {
            get { return _isVisibleMapLocation; }
            set
            {
                _isVisibleMapLocation = value;
                OnPropertyChanged("IsVisibleMapLocation");
            }
        }

        /// <summary>
        /// IsVisibleEmptyList and IsVisibleList are always set as opposites by BindDataAsync, and
        /// MsgEmptyMessage carries the text shown when the list is hidden.
        /// </summary>
        private bool _isVisibleEmptyList { get; set; }
        public bool IsVisibleEmptyList
        {
            get { return _isVisibleEmptyList; }
            set
            {
                _isVisibleEmptyList = value;
                OnPropertyChanged("IsVisibleEmptyList");
            }
        }

        private bool _isVisibleList { get; set; }
        public bool IsVisibleList
        {
            get { return _isVisibleList; }
            set
            {
                _isVisibleList = value;
                OnPropertyChanged("IsVisibleList");
            }
        }

        private string _msgEmptyMessage { get; set; }
        public string MsgEmptyMessage
        {
            get { return _msgEmptyMessage; }
            set
            {
                _msgEmptyMessage = value;
                OnPropertyChanged("MsgEmptyMessage");
            }
        }

        /// <summary>
        /// Results map to view states as follows: a successful call with an object shows the list;
        /// a failed call or a null object shows the empty message; any exception from the call or
        /// from parsing shows the same empty message. Offline, only a toast appears and the
        /// visibility flags keep their previous values.
        /// </summary>
        private async Task BindDataAsync()
        {
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                try
                {
                    // The list is cleared inside the try, before the request, so a failed or empty
                    // load leaves no stale announcements behind.
                    ListDuyuru.Clear();
                    var result = await App._ServiceManager.GetListAnnouncementWithFirmId(App.DefaultFirma.ID);

                    if (result.result_BOOL && result.result_OBJECT != null)
                    {
                        // The payload is re-serialised with ToString and parsed as a JSON array of
                        // announcements, which are added one at a time to the existing bound
                        // collection.
                        var duyurular = JsonConvert.DeserializeObject<ObservableCollection<mbFasterAnnouncement>>(result.result_OBJECT.ToString());
                        foreach (var item in duyurular)
                        {
                            ListDuyuru.Add(item);
                        }

                        IsVisibleList = true;
                        IsVisibleEmptyList = false;
                        MsgEmptyMessage = "";

                        // The early return skips the empty-state assignments below, but the
                        // finally block still runs.
                        return;
                    }

                    // Reached when the service reports failure or returns no object, so both cases
                    // show the same "no announcements" message.
                    IsVisibleList = false;
                    IsVisibleEmptyList = true;
                    MsgEmptyMessage = ApplicationResource.lang_magazaya_ait_duyuru_bulunamadi;
                }
                catch (Exception ex)
                {
                    // Any exception is treated as an empty result, so the user sees the empty
                    // message rather than an error.
                    IsVisibleList = false;
                    IsVisibleEmptyList = true;
                    MsgEmptyMessage = ApplicationResource.lang_magazaya_ait_duyuru_bulunamadi;
                }
                finally
                {
                    // The app-wide busy flag is cleared on every path through the try: success,
                    // empty and exception. The offline branch leaves it untouched.
                    App.IsBusy = false;
                }
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }

        /// <summary>
        /// Holds the page this view model serves; it is stored in App.OldPageCP before each
        /// navigation or popup that leaves it.
        /// </summary>
        ContentPage _page = new ContentPage();

        /// <summary>
        /// The page passed in replaces the placeholder ContentPage created by the field
        /// initialiser.
        /// </summary>
        public AnnouncementViewModel(ContentPage page)
        {
            FirmName = "";
            IconBackButton = "icon_back.png";
            IconFavorite = "icon_favori.png";
            IconMapLocation = "icon_map_location.png";
            IconSearch = "icon_arama.png";

            // The favourite button starts disabled and is enabled further down only for a
            // logged-in user with a favourite list.
            IsEnableFavorite = false;
            IsVisibleBackButton = false;
            IsVisibleFavorite = true;
            IsVisibleMapLocation = true;
            IsVisibleSearch = true;
            IsVisibleEmptyList = false;
            IsVisibleList = false;
            MsgEmptyMessage = "";
            _page = page;
            IsRefreshing = true;
            BindDataAsync();
            IsRefreshing = false;

            // CommandRefresh wraps a parameterless handler, while the other commands pass the
            // binding's CommandParameter to their handler.
            commandDuyuru = new Command(onCommandDuyuru);
            commandRefresh = new Command(onRefresh);
            commandFavoriFirma = new Command(onCommandAddFavoriteFirm);
            commandSearch = new Command(onCommandSearch);
            commandMapLocation = new Command(onCommandMapLocation);

            // With no default firm (ID of 0 or less), FirmName stays empty and the favourite
            // button stays disabled.
            if (App.DefaultFirma.ID > 0)
            {
                FirmName = App.DefaultFirma.Adi;
                // An anonymous user (null User or an ID of 0 or less) also leaves the favourite
                // button disabled and the icon at its default.
                if (App.User != null && App.User.ID > 0)
                {
                    // Favourite is enabled for a logged-in user, even one with no favourite firm
                    // yet. The star shows as active when an entry of ListFavoriteFirm matches
                    // this firm.
                    if (App.User.ListFavoriteFirm != null)
                    {
                        IsEnableFavorite = true;
                        // The star is active if any entry in the user's favourite list has this
                        // firm's ID, for example FirmaID 42 when the default firm's ID is 42.
                        if (App.User.ListFavoriteFirm.Where(x => x.FirmaID == App.DefaultFirma.ID).FirstOrDefault() != null)
                        {
                            IconFavorite = "star_active.png";
                        }
                        else { IconFavorite = "icon_favori.png"; }
                    }
                }
            }
        }


        private void onCommandDuyuru(object param)
        {
            // This is a direct cast, so the parameter must be an mbFasterAnnouncement or null; any
            // other type throws.
            var item = (mbFasterAnnouncement)param;

            if (item != null)
            {
                // The current page is recorded before the main page is replaced by the detail
                // page.
                App.OldPageCP = _page;
                Application.Current.MainPage = new AnnouncementDetail(item);
            }
        }

        /// <summary>
        /// Unlike the constructor's load, this awaits BindDataAsync, so IsRefreshing stays true
        /// until the list and visibility flags have been updated.
        /// </summary>
        private async void onRefresh()
        {
            IsRefreshing = true;
            await BindDataAsync();
            IsRefreshing = false;
        }

        private void onCommandSearch(object param)
        {
            // The page is recorded before the search popup is pushed; the push is not awaited.
            App.OldPageCP = _page;
            PopupNavigation.Instance.PushAsync(new SearchPage());
        }

        /// <summary>
        /// Builds a directions URL from the device position to the firm and opens it in the
        /// platform's maps handler: Apple Maps on iOS and Google Maps on Android.
        /// </summary>
        private void onCommandMapLocation(object param)
        {
            Device.OnPlatform(iOS: () =>
            {
                Device.OpenUri(new Uri("http://maps.apple.com/maps/dir/?api=1&origin=" +
                App.DefaultPosition.Latitude.ToString().Replace(",", ".") + "," +
                App.DefaultPosition.Longitude.ToString().Replace(",", ".") +
                "&destination=" + Convert.ToDouble(App.DefaultFirma.Latitude).ToString().Replace(",", ".") + "," +
                Convert.ToDouble(App.DefaultFirma.Longitude).ToString().Replace(",", ".") +
                "&key=YOUR_GOOGLE_MAPS_API_KEY"));
            }, Android: () =>
            {
                Device.OpenUri(new Uri("https://www.google.com/maps/dir/?api=1&origin=" +
                App.DefaultPosition.Latitude.ToString().Replace(",", ".") + "," +
                App.DefaultPosition.Longitude.ToString().Replace(",", ".") +
                "&destination=" + Convert.ToDouble(App.DefaultFirma.Latitude).ToString().Replace(",", ".") + "," +
                Convert.ToDouble(App.DefaultFirma.Longitude).ToString().Replace(",", ".") +
                "&key=YOUR_GOOGLE_MAPS_API_KEY"));
            });
        }

        /// <summary>
        /// Favourite toggle: when offline it shows a toast; without a valid session it opens the
        /// login popup; otherwise the server's answer decides whether the firm was added or
        /// removed.
        /// </summary>
        private async void onCommandAddFavoriteFirm(object param)
        {
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                // A session counts as valid only if the token is non-empty, its expiry is later
                // than now and the authenticated flag is set. A token that expired a minute ago
                // opens the login popup.
                if (!String.IsNullOrEmpty(Settings.Token) && Settings.TokenExpiresDate > DateTime.Now && Settings.IsAuthenticated)
                {
                    // The server's IsFavorite flag in the reply, not the current icon, decides
                    // which branch runs below.
                    var result = await App._ServiceManager.SetFavoriteFirm(App.DefaultFirma.ID);
                    if (result.result_BOOL && result.result_OBJECT != null)
                    {
                        var mbFavoriteFirm = JsonConvert.DeserializeObject<mbFasterUserFavoriteFirm>(result.result_OBJECT.ToString());
                        if (mbFavoriteFirm != null)
                        {
                            // On add, the local favourite list is updated through EditListFirm so
                            // the star stays correct when the page is rebuilt from App.User.
                            if (mbFavoriteFirm.IsFavorite)
                            {
                                EditListFirm(mbFavoriteFirm);
                                IconFavorite = "star_active.png";
                                XFToast.ShortMessage(ApplicationResource.lang_magaza_favorilere_eklendi);
                            }
                            else
                            {
                                // On removal, the first local entry for this firm is removed so
                                // the local list matches the server.
                                App.User.ListFavoriteFirm.Remove(App.User.ListFavoriteFirm.Where(x => x.FirmaID == App.DefaultFirma.ID).FirstOrDefault());
                                IconFavorite = "icon_favori.png";
                                XFToast.ShortMessage(ApplicationResource.lang_magaza_favorilere_cikarildi);
                            }
                        }
                        else
                        {
                            // An unparseable reply and a failed call both reset the icon and show
                            // the "could not add" toast.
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
                    // The page is recorded before the login popup is awaited.
                    App.OldPageCP = _page;
                    await PopupNavigation.Instance.PushAsync(new LoginPopupPage());
                }
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }

        }

        /// <summary>
        /// Replaces the local entry for the default firm with the one returned by the server. The
        /// first matching entry is removed before the new one is added, so a repeated add does not
        /// stack another copy.
        /// </summary>
        private void EditListFirm(mbFasterUserFavoriteFirm firm)
        {
            // If connectivity has dropped since the server call, only a toast is shown and the
            // local list is left unchanged.
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                var oldFirm = App.User.ListFavoriteFirm.Where(x => x.FirmaID == App.DefaultFirma.ID).FirstOrDefault();
                if (oldFirm != null)
                {
                    App.User.ListFavoriteFirm.Remove(oldFirm);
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
        /// CallerMemberName fills in the calling property's name when no name is passed; every
        /// setter in this class passes its name explicitly.
        /// </summary>
        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
