/*
 * Lists announcements for the map page. It reuses App.ListAnnouncementForMapPage when that list
 * already holds items, and otherwise fetches announcements for App.DefaultPosition. A fetched
 * non-empty list is bound to lvDuyuruList and stored in that shared cache, so later instances skip
 * the service call. Tapping an item saves the calling page in App.OldPageCP and replaces the main
 * page with AnnouncementDetail.
 */
using Plugin.Connectivity;
using Zalvaren.Dratalio.Mobile.App.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Zalvaren.Dratalio.Mobile.App.Language;
using static Zalvaren.Dratalio.Mobile.App.App;

namespace Zalvaren.Dratalio.Mobile.App.Views.Maps
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NotiListView : ContentView
    {
        private ContentPage page;
        public NotiListView (ContentPage _page)
        {
            InitializeComponent();
            page = _page;
            // Only non-empty results are cached, so after a fetch that returned nothing, every new
            // instance fetches again.
            if(App.ListAnnouncementForMapPage.Count == 0)
            {
                // Not awaited; this call clears App.IsBusy itself when a connection is present.
                GetListAnnouncement();
            }
            else
            {
                lvDuyuruList.ItemsSource = App.ListAnnouncementForMapPage;
                App.IsBusy = false;
            }
            
        }
        protected async void GetListAnnouncement()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                try
                {
                    // Centered on App.DefaultPosition, which FirmListView's geolocator fallback
                    // may have updated.
                    mbActionResult objNoticeRoot = await _ServiceManager.GetListAnnouncement(DefaultPosition.Latitude.ToString(), DefaultPosition.Longitude.ToString(), "0", "0");
                    if (objNoticeRoot.result_BOOL && objNoticeRoot.result_OBJECT != null)
                    {
                        var list = JsonConvert.DeserializeObject<List<mbFasterAnnouncement>>(objNoticeRoot.result_OBJECT.ToString());
                        if (list.Count > 0)
                        {
                            lvDuyuruList.ItemsSource = list;
                            App.ListAnnouncementForMapPage = list;
                        }
                    }

                  
                }
                finally
                {
                    // Reset whether or not the call succeeds, as long as a connection was present.
                    App.IsBusy = false;
                }
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }

        private async void TapGestureRecognizer_Tapped_Detail(object sender, EventArgs e)
        {
            App.OldPageCP = page;
            var frame = (Frame)sender;
            // The frame grows before the detail page opens and shrinks back after the page
            // is swapped in, as tap feedback; the detail's back returns to App.OldPageCP.
            await frame.ScaleTo(1.2, 60, Easing.Linear);
            // Parameter must be an mbFasterAnnouncement, or the cast throws.
            mbFasterAnnouncement _announcement = (mbFasterAnnouncement)((TappedEventArgs)e).Parameter;
            Application.Current.MainPage = new AnnouncementDetail(_announcement);
            await frame.ScaleTo(1, 60, Easing.Linear);
        }
    }
}
