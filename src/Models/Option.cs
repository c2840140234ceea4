/*
 * Extends Choice1 with selection limits and a bindable quantity, Adet.
 */
using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace Zalvaren.Dratalio.Mobile.App.Models
{
    public class Option : Choice1, INotifyPropertyChanged
    {
        public int MaxSelection { get; set; }
        public int MinSelection { get; set; }
        public int DefaultSelection { get; set; }

        private int adet;

        /// <summary>
        /// Adet multiplies the option's inherited Price in mbFasterProductHelper.SefimPriceRefresh.
        /// Changing it raises PropertyChanged but does not recompute that price; the method has to
        /// run again.
        /// </summary>
        public int Adet
        {
            get { return adet; }
            set { adet = value;
                OnPropertyChanged("Adet");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
