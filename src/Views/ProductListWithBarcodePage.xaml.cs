using System;
using System.Collections.Generic;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvaren.Dratalio.Mobile.App.Views
{
    /// <summary>
    /// Result of a barcode scan over the nearby firms (BarcodeReaderListPage): the firms selling
    /// the product and the products themselves, with the bottom menu of MainPageTemplate.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductListWithBarcodePage : ContentPage
    {
        ProductPageViewModel vm;
        ContentPage _oldPage;

        public ProductListWithBarcodePage(List<mbFirma> listFirma, List<mbFasterProductHelper> listUrun)
        {
            InitializeComponent();
            _oldPage = App.OldPageCP;


            lvFirmList.ItemsSource = listFirma;
            vm = new ProductPageViewModel(listUrun, this);
            BindingContext = vm;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            vm.RefreshBasketState();
            MessagingCenter.Send(this, "BasketCount_Barcode", App.BasketFasterProduct.Count);
        }

        private void Tapped_Firm(object sender, EventArgs e)
        {
            mbFirma firma = (mbFirma)((TappedEventArgs)e).Parameter;

            // The chosen firm becomes the default firm, as in SearchProductPopupPage.
            App.DefaultFirma = firma;
            Application.Current.MainPage = new HomePage(firma);
        }

        protected override bool OnBackButtonPressed()
        {
            ProductPage2.GoBack(_oldPage);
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
