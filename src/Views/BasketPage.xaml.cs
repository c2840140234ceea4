/*
 * Code-behind for the basket screen. The constructor sets a BasketPageViewModel as the binding
 * context and announces the page to the toolbar. It starts loading the firm's payment types into
 * App.ListPaymentType, then subscribes to messages that tick the order-detail check and recompute
 * the bound total. The confirm button runs a chain of checks before it fills App.BasketOrderCard
 * and opens payment: connectivity, firm online, non-empty basket, delivery address and minimum
 * order amount. The two bag pickers write the chosen bag and its price into the order card and the
 * total, and both back paths restore App.OldPageCP.
 */
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvaren.Dratalio.Mobile.App.Enums;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.ViewModels;
using Zalvaren.Dratalio.Mobile.App.Views.PopupPage;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;
using static Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;

namespace Zalvaren.Dratalio.Mobile.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BasketPage : ContentPage
    {
        public BasketPage()
        {
            // InitializeComponent must run first, because the next lines use the named elements
            // slMainContent and the pickers it creates.
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
            slMainContent.HeightRequest = App.ScreenSize.ScreenHeight;
            BindingContext = new BasketPageViewModel();
            MessagingCenter.Send(this, "ToolbarMenuStyle_BasketPage", Enums.Page.BasketCardPage);
            // The call is not awaited, so the constructor goes on before the payment types arrive.
            GetListPaymentType();
            // Sends false here, and both back paths send true, so the total is toggled for as long
            // as this page is shown.
            MessagingCenter.Send(this, "HideToplamTutar", false);

            // A true value ticks the order-detail image and enables the confirm button. A false
            // value only swaps the image and leaves the button's state unchanged.
            MessagingCenter.Subscribe<BasketDetailPopupPage, bool>(this, "Basket_BgColor", (page, val) =>
            {
                if (val)
                {
                    imageSiparisDetayi.Source = "checked.png";
                    btnConfirmOrder.IsEnabled = true;
                    btnConfirmOrder.BackgroundColor = Color.FromHex("#2e3092");
                }
                else
                {
                    imageSiparisDetayi.Source = "unchecked.png";
                }
            });


            // The three refresh messages come from different view models and all have the view
            // model recompute TotalTutar, which the label is bound to, bag included.
            MessagingCenter.Subscribe<RelatedProductViewModel, bool>(this, "Basket_Refresh", (page, val) =>
            {
                (BindingContext as BasketPageViewModel).HesaplaToplamTutar();
            });

            MessagingCenter.Subscribe<BasketPageViewModel, bool>(this, "Basket_Refresh2", (page, val) =>
            {
                (BindingContext as BasketPageViewModel).HesaplaToplamTutar();
            });

            MessagingCenter.Subscribe<ProductPageViewModel, bool>(this, "Basket_Refresh3", (page, val) =>
            {
                (BindingContext as BasketPageViewModel).HesaplaToplamTutar();
            });

            // Only the top popup is closed, and the constructor does not wait for it.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
            App.IsBusy = false;
        }

        /// <summary>
        /// Each step must pass before the next runs, and each failure shows its own alert or toast.
        /// The firm's online state is asked of the service on every click.
        /// </summary>
        private async void BtnConfirmOrder_Clicked(object sender, EventArgs e)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                if (await App._ServiceManager.IsOnlineFirm(App.DefaultFirma.ID))
                {
                    // The local firm follows the service's answer.
                    App.DefaultFirma.IsOnline = true;

                    if (App.BasketFasterProduct.Count > 0)
                    {
                        // Reads the city, district and neighbourhood IDs from
                        // App.BasketOrderCard.AddressModel, so an address must already be on the
                        // order card.
                        var _resultAddress = await App._ServiceManager.ControlSiparisAddress(App.DefaultFirma.ID, App.BasketOrderCard.AddressModel.SehirID, App.BasketOrderCard.AddressModel.IlceID, App.BasketOrderCard.AddressModel.MahalleID);

                        // The address is accepted only when the response exists, result_BOOL is
                        // true and result_OBJECT also converts to true.
                        if (_resultAddress != null && _resultAddress.result_BOOL && Convert.ToBoolean(_resultAddress.result_OBJECT))
                        {
                            // The minimum is compared with the product totals alone; the bag is
                            // not counted. For example, a minimum of 50 against a sum of 42.5
                            // gives kalanTutar 7.5, which is passed with 50 to the RelatedProducts
                            // popup.
                            if (Convert.ToDecimal(App.DefaultFirma.MinSiparisTutari) <= Convert.ToDecimal(App.BasketFasterProduct.Sum(x => x.ToplamTutar)))
                            {
                                // The card is reset for a new order: no Guid, no card, an empty
                                // MasaNo, and ListProduct set to the current basket list.
                                App.BasketOrderCard.Guid = Guid.Empty;
                                App.BasketOrderCard.Address = App.BasketOrderCard.AddressModel.Baslik + " " + App.BasketOrderCard.AddressModel.Adres;
                                App.BasketOrderCard.CreditCard = null;
                                App.BasketOrderCard.ListProduct = App.BasketFasterProduct;
                                App.BasketOrderCard.MasaNo = "";
                                // Stored so the payment screens and the back handlers can return
                                // to this page.
                                App.OldPageCP = this;

                                // A zero BitisZamaniDakika opens the payment list as a popup over
                                // this page. Otherwise the whole main page is replaced with
                                // PaymentTypePage.
                                if (App.DefaultSiparisTeslimatZamani.BitisZamaniDakika == 0)
                                {
                                    await PopupNavigation.Instance.PushAsync(new PayListPopupPage(true));
                                }
                                else
                                {
                                    Application.Current.MainPage = new PaymentTypePage();
                                }
                            }
                            else
                            {
                                var kalanTutar = Convert.ToDecimal(App.DefaultFirma.MinSiparisTutari) - Convert.ToDecimal(App.BasketFasterProduct.Sum(x => x.ToplamTutar));
                                await PopupNavigation.Instance.PushAsync(new RelatedProducts(kalanTutar, Convert.ToDecimal(App.DefaultFirma.MinSiparisTutari)));
                            }
                        }
                        else
                        {
                            await DisplayAlert(ApplicationResource.lang_uyari, "Seçmiş olduğunuz teslimat adresi firmamızın gönderim bölgesi içerisinde değildir.", "OK");
                        }
                    }
                    else
                    {
                        await DisplayAlert(ApplicationResource.lang_uyari, ApplicationResource.lang_sepetinizde_urun_bulunmamaktadir, "OK");
                    }
                }
                else
                {
                    await DisplayAlert(ApplicationResource.lang_uyari, App.DefaultFirma.Adi + " " + ApplicationResource.lang_magaza_hizmet_disi, "OK");
                }
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }

        /// <summary>
        /// App.ListPaymentType is replaced only by a non-empty list, so an empty or failed answer
        /// keeps the previous list.
        /// </summary>
        protected async void GetListPaymentType()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                var resultALT = await App._ServiceManager.GetListPaymentTypeForFirm(App.DefaultFirma.ID, Zalvaren.Dratalio.Mobile.App.Helper.Settings.LanguageCode);

                if (resultALT.result_BOOL && resultALT.result_OBJECT != null)
                {
                    var list = Newtonsoft.Json.JsonConvert.DeserializeObject<List<mbFasterPaymentType>>(resultALT.result_OBJECT.ToString());
                    if (list.Count > 0) { App.ListPaymentType = list; }
                }
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }

        /// <summary>
        /// Recomputes the bag total as price times count, then shows it plus the products in
        /// TotalTutar. For example, a bag at 0.25 with count 4 gives 1, and with products summing
        /// to 40 the total becomes 41.
        /// </summary>
        private void PickerPosetCantaAdet_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Expects a bag to be selected already in pickerPosetCanta.
            mbFasterProductHelper bask = (mbFasterProductHelper)pickerPosetCanta.SelectedItem;
            bask.Count = Convert.ToInt32(pickerPosetCantaAdet.SelectedItem);
            bask.ToplamTutar = bask.SatisFiyati * Convert.ToDecimal(bask.Count);

            if (Convert.ToInt32(pickerPosetCantaAdet.SelectedItem) > 0)
            {
                App.BasketOrderCard.PosetCanta = bask;
            }

            (BindingContext as BasketPageViewModel).TotalTutar = (bask.SatisFiyati * Convert.ToDecimal(bask.Count) + App.BasketFasterProduct.Sum(x => x.ToplamTutar)).ToString();
            // The bag is kept on the order card whatever its count.
            App.BasketOrderCard.PosetCanta = bask;
        }

        /// <summary>
        /// Reuses an existing count if one is set. Otherwise it selects index 1 in the count
        /// picker, which raises that picker's handler and fills in Count before the price is
        /// computed here.
        /// </summary>
        private void PickerPosetCanta_SelectedIndexChanged(object sender, EventArgs e)
        {
            mbFasterProductHelper bask = (mbFasterProductHelper)pickerPosetCanta.SelectedItem;

            if (pickerPosetCantaAdet.SelectedItem != null)
            {
                bask.Count = Convert.ToInt32(pickerPosetCantaAdet.SelectedItem);
            }
            else
            {
                pickerPosetCantaAdet.SelectedIndex = 1;
            }

            // The count picker becomes usable once a bag has been chosen.
            pickerPosetCantaAdet.IsEnabled = true;
            bask.ToplamTutar = bask.SatisFiyati * Convert.ToDecimal(bask.Count);
            (BindingContext as BasketPageViewModel).TotalTutar = (bask.SatisFiyati * Convert.ToDecimal(bask.Count) + App.BasketFasterProduct.Sum(x => x.ToplamTutar)).ToString();
            App.BasketOrderCard.PosetCanta = bask;
        }

        /// <summary>
        /// Returning true stops the platform's default back navigation; the page itself switches to
        /// App.OldPageCP. The popup close is not awaited here.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
            Application.Current.MainPage = App.OldPageCP;
            MessagingCenter.Send(this, "HideToplamTutar", true);
            return true;
        }

        /// <summary>
        /// Does the same as the hardware back button, but waits for the popup to close before
        /// switching pages.
        /// </summary>
        private async void BtnBack_Clicked(object sender, EventArgs e)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await PopupNavigation.Instance.PopAsync(true);
            }
            Application.Current.MainPage = App.OldPageCP;
            MessagingCenter.Send(this, "HideToplamTutar", true);
        }
    }
}
