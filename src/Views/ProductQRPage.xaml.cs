using System;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvaren.Dratalio.Mobile.App.Views
{
    /// <summary>
    /// Products of a category for a table (QR) order, with the bottom menu of MainQRTemp;
    /// a card opens ProductDetailQRPage.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductQRPage : ContentPage
    {
        ProductQRPageViewModel vm;

        public ProductQRPage(mbFasterProductCategory category)
        {
            InitializeComponent();
            lblMasaNo.Text = "Masa No: " + App.MasaNo;
            vm = new ProductQRPageViewModel(category, this);
            BindingContext = vm;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            vm.RefreshBasketState();
        }

        // Back goes to the table's categories, as BasketQRPage does.
        protected override bool OnBackButtonPressed()
        {
            ProductPage2.GoBack(new QRCategoryPage());
            return true;
        }

        private async void BtnBack_Clicked(object sender, EventArgs e)
        {
            await btnBackImage.ScaleTo(1.2, 200, Easing.Linear);
            OnBackButtonPressed();
            await btnBackImage.ScaleTo(1.0, 200, Easing.Linear);
        }
    }
}
