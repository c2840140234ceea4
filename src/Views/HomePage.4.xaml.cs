using DLToolkit.Forms.Controls;
using dotMorten.Xamarin.Forms;
using Plugin.Connectivity;
using Zalvaren.Dratalio.Mobile.App.CustomElements;
using Zalvaren.Dratalio.Mobile.App.CustomLayouts;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.Services;
using Zalvaren.Dratalio.Mobile.App.ViewModels;
using Zalvaren.Dratalio.Mobile.App.ViewModels.BookingPopUp;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Mobile;
using AutoItemView = Zalvaren.Dratalio.Mobile.App.CustomLayouts.AutoItemView;

namespace Zalvaren.Dratalio.Mobile.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
    }
}
