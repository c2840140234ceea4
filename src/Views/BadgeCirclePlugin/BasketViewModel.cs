/*
 * Holds a basket count as a string for a badge to bind to. The property setter, which SetCount
 * also goes through, raises PropertyChanged only when the new string differs, so assigning the
 * same count again does not refresh the view.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Zalvaren.Dratalio.Mobile.App.Views.BadgeCirclePlugin
{
    public class BasketViewModel : INotifyPropertyChanged
    {
        private string _basketCount;
        public string BasketCount
        {
            get { return _basketCount; }
            set
            {
                if (_basketCount != value)
                {
                    _basketCount = value;
                    OnPropertyChanged(nameof(BasketCount));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged([CallerMemberName]string name = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public void SetCount(string newCount)
        {
            BasketCount = newCount;
        }
    }
}
