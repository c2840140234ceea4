/*
 * Holds the bindable state of a page header: a firm name string, four icon strings, visibility
 * flags for the back, favorite, search and map-location items, and an enabled flag for favorite.
 * Each public property wraps a private auto-property. On every set it raises PropertyChanged with
 * its own name so bound views refresh. Setters raise the event even when the new value equals the
 * old one, and no property depends on another, so values can be assigned in any order.
 */
using System.ComponentModel;

namespace Zalvaren.Dratalio.Mobile.App.Models
{
    public class MdlPageFirmaMasterHeader: INotifyPropertyChanged
    {
        /// <summary>
        /// The backing store is itself a private auto-property rather than a field, so reading or
        /// writing it directly skips the notification that the FirmName setter raises.
        /// </summary>
        private string _firmName { get; set; }
        public string FirmName
        {
            get
            {
                return _firmName;
            }
            set
            {
                _firmName = value;
                // The name is passed explicitly, so the CallerMemberName default is not used here.
                // The string must match the property name exactly or bindings will not refresh.
                OnPropertyChanged("FirmName");
            }
        }

        private string _iconBackButton { get; set; }
        public string IconBackButton
        {
            get
            {
                return _iconBackButton;
            }
            set
            {
                _iconBackButton = value;
                OnPropertyChanged("IconBackButton");
            }
        }

        private bool _isVisibleBackButton { get; set; }
        public bool IsVisibleBackButton
        {
            get
            {
                return _isVisibleBackButton;
            }
            set
            {
                _isVisibleBackButton = value;
                OnPropertyChanged("IsVisibleBackButton");
            }
        }

        private string _iconFavorite { get; set; }
        public string IconFavorite
        {
            get
            {
                return _iconFavorite;
            }
            set
            {
                _iconFavorite = value;
                OnPropertyChanged("IconFavorite");
            }
        }

        private bool _isVisibleFavorite { get; set; }
        public bool IsVisibleFavorite
        {
            get
            {
                return _isVisibleFavorite;
            }
            set
            {
                _isVisibleFavorite = value;
                OnPropertyChanged("IsVisibleFavorite");
            }
        }

        /// <summary>
        /// This flag is independent of IsVisibleFavorite, so the favorite item can be shown yet
        /// disabled, or hidden yet enabled.
        /// </summary>
        private bool _isEnableFavorite { get; set; }
        public bool IsEnableFavorite
        {
            get
            {
                return _isEnableFavorite;
            }
            set
            {
                _isEnableFavorite = value;
                OnPropertyChanged("IsEnableFavorite");
            }
        }

        private string _iconSearch { get; set; }
        public string IconSearch
        {
            get
            {
                return _iconSearch;
            }
            set
            {
                _iconSearch = value;
                OnPropertyChanged("IconSearch");
            }
        }

        private bool _isVisibleSearch { get; set; }
        public bool IsVisibleSearch
        {
            get
            {
                return _isVisibleSearch;
            }
            set
            {
                _isVisibleSearch = value;
                OnPropertyChanged("IsVisibleSearch");
            }
        }

        private string _iconMapLocation { get; set; }
        public string IconMapLocation
        {
            get
            {
                return _iconMapLocation;
            }
            set
            {
                _iconMapLocation = value;
                OnPropertyChanged("IconMapLocation");
            }
        }

        private bool _isVisibleMapLocation { get; set; }
        public bool IsVisibleMapLocation
        {
            get
            {
                return _isVisibleMapLocation;
            }
            set
            {
                _isVisibleMapLocation = value;
                OnPropertyChanged("IsVisibleMapLocation");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// With no subscribers PropertyChanged is null and the null-conditional call does nothing,
        /// so setting properties before any view binds raises no error.
        /// </summary>
        void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
