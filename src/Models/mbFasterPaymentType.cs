/*
 * Describes one payment type with plain data properties and three bindable flags for its display.
 * Only IsActiveShow, IsPassiveShow and IsOpenForm raise PropertyChanged. Changes to the other
 * values after binding are not pushed to a view.
 */
using System.ComponentModel;

namespace Zalvaren.Dratalio.Mobile.App.Models
{
    public class mbFasterPaymentType: INotifyPropertyChanged
    {
        public int ID { get; set; }
        public string OdemeTuru { get; set; }
        public string OdemeKodu { get; set; }
        public bool IsShow { get; set; } 
        public bool IsOnline { get; set; }
        public string Image { get; set; }
        public string OdemeAciklama { get; set; }
         
        /// <summary>
        /// This is a public backing auto-property. Assigning _isActiveShow directly changes the
        /// value without notifying, unlike the IsActiveShow setter; the same holds for
        /// _isPassiveShow below.
        /// </summary>
        public bool _isActiveShow { get; set; }
        public bool IsActiveShow
        {
            get
            {
                return _isActiveShow;
            }
            set
            {
                _isActiveShow = value;
                OnPropertyChanged("IsActiveShow");
            }
        }
        
        public bool _isPassiveShow { get; set; }
        public bool IsPassiveShow
        {
            get
            {
                return _isPassiveShow;
            }
            set
            {
                _isPassiveShow = value;
                OnPropertyChanged("IsPassiveShow");
            }
        }

        /// <summary>
        /// IsOpenForm is set independently of the two show flags, and nothing in this class keeps
        /// the three consistent with one another.
        /// </summary>
        private bool _isOpenForm { get; set; }
        public bool IsOpenForm
        {
            get
            {
                return _isOpenForm;
            }
            set
            {
                _isOpenForm = value;
                OnPropertyChanged("IsOpenForm");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
