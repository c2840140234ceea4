/*
 * Shows a map and a list of nearby firms for one category. The constructor starts GetLocation
 * without awaiting it. GetLocation places a blank map and resolves coordinates from the passed
 * position, App.DefaultPosition or the device geolocator. It then fetches the category's firms,
 * binds them to lvFirmList, adds one pin per firm and recenters the map. Choosing an online firm,
 * by tap or by pin, stores it in DefaultFirma, saves the calling page in OldPageCP and replaces
 * the main page with HomePage; an offline firm sends a MsgHizmetDisi message instead.
 */
using Plugin.Connectivity;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Rg.Plugins.Popup.Services;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.Views.PopupPage;
using System;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Zalvaren.Dratalio.Mobile.App.Language;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using static Zalvaren.Dratalio.Mobile.App.App;
using System.Globalization;
using static Zalvaren.Dratalio.Mobile.App.Helper.ServiceManager;
using System.Collections.ObjectModel;
using System.Linq;
using Position = Xamarin.Forms.GoogleMaps.Position;

namespace Zalvaren.Dratalio.Mobile.App.Views.Maps
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FirmListView : ContentView
	{
        /// <summary>
        /// Calling page, written to App.OldPageCP whenever a firm is opened from this view.
        /// </summary>
        private ContentPage page;
        double Latitude;
        double Longitude;
        /// <summary>
        /// Starts empty so the Count check after the fetch still works when offline or when the
        /// service returns no result.
        /// </summary>
        ObservableCollection<mbFirma> list = new ObservableCollection<mbFirma>();
        public FirmListView(mbFasterFirmCategory firmaCategory, Plugin.Geolocator.Abstractions.Position _position, ContentPage _page)
        {
            InitializeComponent();
            page = _page;
            // Not awaited, so the constructor returns while GetLocation runs; GetLocation catches
            // its own exceptions.
            GetLocation(_position, firmaCategory.ID);
        }

        private async void GetLocation(Plugin.Geolocator.Abstractions.Position _position,int _category)
        {
            await PopupNavigation.Instance.PushAsync(new LoadingPage(), true);
            Map currentMap = new Map
            {
                HasScrollEnabled = true,
                HasZoomEnabled = true,
                MapType = MapType.Street,
                HeightRequest = (App.Current.MainPage.Height-350),
                WidthRequest = App.Current.MainPage.Width,
            };
            // Placeholder camera at (0,0). It is replaced at the end of the try block, so it stays
            // if anything there throws.
            currentMap.InitialCameraUpdate = CameraUpdateFactory.NewPositionZoom(new Position(0, 0), 12);
            currentMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(0, 0), Distance.FromKilometers(1)), true);

            lvMap.Content = currentMap;

            await PopupNavigation.Instance.PopAsync(true);
            try
            {
                // Both coordinates must be positive: 41.0, 29.0 is used as is, while a longitude
                // of -3.7 or a null position falls through to App.DefaultPosition and then to the
                // geolocator.
                if  (
                        _position != null &&
                        _position.Latitude > 0 &&
                        _position.Longitude > 0
                    )
                {
                    Latitude = _position.Latitude;
                    Longitude = _position.Longitude;
                }
                else if (App.DefaultPosition.Latitude > 0 && App.DefaultPosition.Longitude > 0)
                {
                    Latitude = App.DefaultPosition.Latitude;
                    Longitude = App.DefaultPosition.Longitude;
                }
                else
                {
                    // Tries the cached last known fix first and asks for a fresh fix only when
                    // there is none; either result is also written to App.DefaultPosition.
                    IGeolocator locator = CrossGeolocator.Current;
                    locator.DesiredAccuracy = 50;
                    Plugin.Geolocator.Abstractions.Position position = await locator.GetLastKnownLocationAsync();
                    if (position != null)
                    {
                        Latitude = position.Latitude;
                        Longitude = position.Longitude;
                        App.DefaultPosition.Latitude = position.Latitude;
                        App.DefaultPosition.Longitude = position.Longitude;
                    }
                    else
                    {
                        Plugin.Geolocator.Abstractions.Position position_cur = await locator.GetPositionAsync(null, null);
                        Latitude = position_cur.Latitude;
                        Longitude = position_cur.Longitude;
                        App.DefaultPosition.Latitude = position_cur.Latitude;
                        App.DefaultPosition.Longitude = position_cur.Longitude;
                    }
                }

                if (CrossConnectivity.Current.IsConnected)
                {
                    // The query is centered on App.DefaultPosition rather than on the
                    // Latitude/Longitude fields, and filtered by the category ID from the
                    // constructor.
                    mbActionResult objComapnyRoot = await _ServiceManager.GetListCompany(DefaultPosition.Latitude.ToString(), DefaultPosition.Longitude.ToString(), "0.5", "0", _category);
                    if (objComapnyRoot.result_BOOL && objComapnyRoot.result_OBJECT != null)
                    {
                        // result_OBJECT is turned back into JSON text and deserialized into a new
                        // collection, which becomes both the list source and the set that
                        // Pin_Clicked searches.
                        list = JsonConvert.DeserializeObject<ObservableCollection<mbFirma>>(objComapnyRoot.result_OBJECT.ToString());
                        lvFirmList.ItemsSource = list;
                    }
                    
                }
                else
                {
                    XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
                }

                if (list.Count > 0)
                {

                    foreach(var item in list)
                    {
                        // Parsed with the invariant culture so that "41.015" reads the same on
                        // comma-decimal devices. A value that fails to parse throws into the
                        // catch, so the remaining pins are not added and the camera stays at
                        // (0,0).
                        double lat = double.Parse(item.Latitude, CultureInfo.InvariantCulture);

                        double _lon = double.Parse(item.Longitude, CultureInfo.InvariantCulture);
                        // Tag holds the firm ID for the lookup in Pin_Clicked, and Flat carries
                        // IsOnline, which Pin_Clicked uses to decide between opening the firm and
                        // sending a message.
                        Pin _pin = new Pin
                        {
                            Type = PinType.Place,
                            Label = item.Adi,
                            Address = item.Address,
                            Position = new Position(lat, _lon),
                             Icon = BitmapDescriptorFactory.FromView(new BindingPinView(item.Adi, item.IsOnline)),
                            Tag = item.ID,
                            Flat = item.IsOnline
                        };
                        currentMap.Pins.Add(_pin);
                        _pin.Clicked += Pin_Clicked;

                    }
                   
                }

                currentMap.MapLongClicked += (sender, e) =>
                {
                    GetAddressWithPoint(e.Point.Latitude, e.Point.Longitude);
                };

                // Recenters on the resolved coordinates with a 2 km radius instead of the 1 km
                // placeholder.
                currentMap.InitialCameraUpdate = CameraUpdateFactory.NewPositionZoom(new Position(Latitude, Longitude), 12);
                currentMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(Latitude, Longitude), Distance.FromKilometers(2)), true);

                lvMap.Content = currentMap;




            }
            catch (Exception ex)
            {

                // Any failure in locating, fetching or parsing ends here with the same location
                // message.
                XFToast.LongMessage(ApplicationResource.lang_konum_bilgisi_sourunu);
            }
            finally
            {
                // Cleared on success and on failure, which also releases the guard that
                // Pin_Clicked checks.
                App.IsBusy = false;
            }
        }

        private void Tapped_Firm(object sender,EventArgs e)
        {
            mbFirma _firm = (mbFirma)((TappedEventArgs)e).Parameter;
            if (_firm.IsOnline)
            {
                DefaultFirma = _firm;
                OldPageCP = page;
                App.Current.MainPage = new HomePage(_firm);
            }
            else
            {
                // Offline firms are not opened; a MsgHizmetDisi message carrying the firm name
                // goes to any MessagingCenter subscriber.
                MessagingCenter.Send<FirmListView, string>(this, "MsgHizmetDisi", _firm.Adi);
            }
        }

        private void Pin_Clicked(object sender, EventArgs e)
        {
            // Drops clicks while a load or an earlier pin navigation is running. The flag is set
            // before the page swap, so a quick second click is ignored.
            if (App.IsBusy)
                return;
            Pin pin = (Pin)sender;
            if (pin.Flat)
            {
                App.IsBusy = true;
                // The pin's Tag is the firm's ID: the firm is taken from the list loaded above.
                var _mbFirma = list.First(f => f.ID == (int)pin.Tag);
                DefaultFirma = _mbFirma;
                OldPageCP = page;
                App.Current.MainPage = new HomePage(_mbFirma);
            }
            else
            {
                MessagingCenter.Send<FirmListView, string>(this, "MsgHizmetDisi", pin.Label);
            }

        }

        private async void GetAddressWithPoint(double latitude,double longitude)
        {
        }

    }
}
