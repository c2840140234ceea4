/*
 * Extends mbFasterProduct with display state and price data for one product in a list. Choice1,
 * Choice2 and the Options collection hold the selections. SefimPriceRefresh sums their prices into
 * EkTutar and adds that to TempSatisFiyati to produce SatisFiyati. The notifying properties
 * (count, prices, border color, icon, button flags) raise PropertyChanged on each set, while the
 * plain auto-properties do not. Count and ToplamTutar are stored as given and are not derived from
 * the prices here.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Xamarin.Forms;

namespace Zalvaren.Dratalio.Mobile.App.Models
{
    public class mbFasterProductHelper : mbFasterProduct, INotifyPropertyChanged
    {
        public string ImageUrl { get; set; }
        public int KalanGun { get; set; }
        public string Barcode { get; set; }
        public decimal IndirimliSatisFiyati { get; set; }
        public decimal IndirimFiyati { get; set; }
        public int SellCount { get; set; }
        public string Birim { get; set; }
        public string Firma { get; set; }

        public bool _isShowAddButton { get; set; }
        public bool IsShowAddButton
        {
            get
            {
                return _isShowAddButton;
            }
            set
            {
                _isShowAddButton = value;
                OnPropertyChanged("IsShowAddButton");
            }
        }

        public bool _isShowUpDownButton { get; set; }
        public bool IsShowUpDownButton
        {
            get
            {
                return _isShowUpDownButton;
            }
            set
            {
                _isShowUpDownButton = value;
                OnPropertyChanged("IsShowUpDownButton");
            }
        }


        /// <summary>
        /// Starts as #e5e5e5, so every new item has a border color before anything assigns one.
        /// </summary>
        public Color _borderColor { get; set; } = Color.FromHex("#e5e5e5");
        public Color BorderColor
        {
            get
            {
                return _borderColor;
            }
            set
            {
                _borderColor = value;
                OnPropertyChanged("BorderColor");
            }
        }
         
        /// <summary>
        /// Stored as given: setting Count neither checks for negatives nor updates ToplamTutar.
        /// </summary>
        public int _count { get; set; }
        public int Count
        {
            get
            {
                return _count;
            }
            set
            {
                _count = value; 
                OnPropertyChanged("Count");
            }
        }

        private decimal _ekTutar;
        public decimal EkTutar
        {
            get
            {
                return _ekTutar;
            }
            set
            {
                _ekTutar = value;
                OnPropertyChanged("EkTutar");
            }
        }

        private decimal _satisFiyati;
        public decimal SatisFiyati
        {
            get
            {
                return _satisFiyati;
            }
            set
            {
                _satisFiyati = value;
                OnPropertyChanged("SatisFiyati");
            }
        }

        public decimal TempSatisFiyati { get; set; }
        /// <summary>
        /// Computed on each read from TempSatisFiyati and EkTutar, and it raises no change event of
        /// its own. For example, base 40 and EkTutar 11.5 read as 51.5, but a bound view sees that
        /// value only when it re-reads.
        /// </summary>
        public decimal TempSatisPlusEkFiyat
        {
            get
            {
                return TempSatisFiyati + EkTutar;
            }
        }
        public bool IsShowSatisFiyati { get; set; }
        public bool IsTempSatisPlusEkFiyat { get; set; }

        private decimal _toplamTutar;
        public decimal ToplamTutar
        {
            get
            {
                return _toplamTutar;
            }
            set
            {
                _toplamTutar = value;
                OnPropertyChanged("ToplamTutar");
            }
        }

       
        public string _favoriteIcon { get; set; }
        public string FavoriteIcon
        {
            get
            {
                return _favoriteIcon;
            }
            set
            {
                _favoriteIcon = value;
                OnPropertyChanged("FavoriteIcon");
            }
        }

        /// <summary>
        /// A public field rather than a property. SefimPriceRefresh iterates it, so adding or
        /// removing options, or changing an Adet, affects the price only after that method runs
        /// again.
        /// </summary>
        public ObservableCollection<Option> Options = new ObservableCollection<Option>();

        public Choice1 Choice1 { get; set; }

        public Choice2 Choice2 { get; set; }

        private string sefimChoicesOptions;

        public string SefimChoicesOptions
        {
            get { return sefimChoicesOptions; }
            set { sefimChoicesOptions = value; }
        }

        /// <summary>
        /// TempSatisFiyati must already hold the base price. A null choice adds nothing, and with
        /// no options the extra is zero, so SatisFiyati equals TempSatisFiyati. Example: base 40,
        /// Choice1 5, options 1.5 with Adet 3 and 2 with Adet 1 give EkTutar 11.5 and SatisFiyati 51.5.
        /// </summary>
        public void SefimPriceRefresh()
        {
            decimal price = 0;

            if (Choice1 != null)
            {
                price += Choice1.Price;
            }
            if (Choice2 != null)
            {
                price += Choice2.Price;
            }
            // Each option contributes Price times Adet, so an option with Adet 0 adds nothing and
            // a negative Adet lowers the extra.
            foreach (var option in Options)
            {
                price += option.Price * option.Adet;
            }
            // EkTutar is assigned before SatisFiyati because the next line reads it. Each
            // assignment raises its own event, so listeners see EkTutar change first.
            EkTutar = price;

            // Built from TempSatisFiyati rather than the current SatisFiyati, so calling the
            // method repeatedly does not stack the extras.
            SatisFiyati = TempSatisFiyati + EkTutar;
        }


        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Because of the null-conditional call, a product with no subscribed view can still be
        /// priced and updated without error.
        /// </summary>
        void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
