/*
 * Backs a view that lists the default firm's announcements and opens a tapped one in detail.
 * BindDataAsync empties ListDuyuru, fetches the firm's announcements from the shared service
 * manager and appends each parsed item, so bound views see each add through the
 * ObservableCollection. When offline it shows a toast instead. CommandDetail receives the tapped
 * announcement and swaps the application's main page for its detail page.
 */
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.Views;
using Xamarin.Forms;

namespace Zalvaren.Dratalio.Mobile.App.ViewModels
{
    public class AnnouncementProductViewModel : INotifyPropertyChanged
    {
        private ICommand commandDetail;

        public ICommand CommandDetail
        {
            get { return commandDetail; }
            set { if (commandDetail == null) return; commandDetail = value; }
        }


        private ObservableCollection<mbFasterAnnouncement> _listDuyuru;
        public ObservableCollection<mbFasterAnnouncement> ListDuyuru
        {
            get
            {
                // The getter creates the collection on first read and again whenever it has been
                // set to null, so callers always get an instance; the setter raises no
                // PropertyChanged.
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

        private async Task BindDataAsync()
        {
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                // The list is cleared before the await, so it stays empty while the request runs
                // and also when the call fails or returns no object.
                ListDuyuru.Clear();
                var result = await App._ServiceManager.GetListAnnouncement(App.DefaultFirma.ID.ToString());

                if (result.result_BOOL && result.result_OBJECT != null)
                {
                    // result_OBJECT is turned back into text and parsed as a JSON array; its items
                    // are copied into the existing collection rather than replacing it, so views
                    // bound to that instance see them.
                    var duyurular = JsonConvert.DeserializeObject<ObservableCollection<mbFasterAnnouncement>>(result.result_OBJECT.ToString());
                    foreach (var item in duyurular)
                    {
                        ListDuyuru.Add(item);
                    }
                }
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }

        public AnnouncementProductViewModel()
        {
            commandDetail = new Command(onCommandAnnouncement);
        }

        private void onCommandAnnouncement(object param)
        {
            // This is a direct cast, so the parameter must be an mbFasterAnnouncement or null; any
            // other type throws InvalidCastException.
            var item = (mbFasterAnnouncement)param;

            if (item!=null)
            {
                // The detail page replaces the main page outright instead of being pushed onto a
                // navigation stack.
                Application.Current.MainPage = new AnnouncementDetail(item);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
