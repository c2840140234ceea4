/*
 * Builds the home page's announcement item template: each item shows its image in a bordered
 * frame, and a tap runs the page binding context's CommandAnnouncement with that item as
 * parameter.
 */
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.Views.ToolBarView;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using System.Drawing;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvaren.Dratalio.Mobile.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        public HomePage()
        {
            InitializeComponent();
        }

        private DataTemplate CreateAnnouncementTemplate()
        {
            // The factory runs once for each item the template creates, so every item gets its own
            // gesture, image and frame.
            return new DataTemplate(() =>
            {
                var tapGesture = new TapGestureRecognizer();
                // With source set to the page, the path goes through the page's binding context
                // rather than the item's.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.CommandAnnouncement", source: this));
                // The "." path passes the whole bound item to the command.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                var image = new Xamarin.Forms.Image
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 160
                };
                image.SetBinding(Xamarin.Forms.Image.SourceProperty, "DuyuruResmiPath");

                var frame = new Frame
                {
                    Padding = new Thickness(5),
                    BorderColor = Xamarin.Forms.Color.FromHex("#CCCCCC"),
                    HasShadow = false,
                    CornerRadius = 5,
                    BackgroundColor = Xamarin.Forms.Color.FromHex("#F6F6F6"),
                    Content = image
                };
                // Attaching the tap to the frame also counts taps on its padding.
                frame.GestureRecognizers.Add(tapGesture);

                return frame;
            });
        }
    }
}
