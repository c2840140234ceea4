/*
 * A map pin view that picks an active or passive pin image from the online flag and exposes the
 * display text to its XAML bindings.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvaren.Dratalio.Mobile.App.Views.Maps
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BindingPinView : StackLayout
    {
        string _display;

        public string Display { get { return _display; } }

        public BindingPinView(string display, bool IsOnline)
        {
            InitializeComponent();

            if (IsOnline)
            {
                imgPinActive.Source = "pin128.png";
            }
            else
            {
                imgPinActive.Source = "pin128_passive.png";
            }

            _display = display;
            // Making the view its own binding context lets its XAML bind to Display; this runs
            // after _display is set, and Display never raises a change notice, so its text is
            // fixed at construction.
            this.BindingContext = this;
        }
    }
}
