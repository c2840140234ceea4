/*
 * Toolbar for the QR ordering flow that shows the basket badge, the running basket total and a
 * home label, and replaces the app's root page when a button is tapped. The constructor seeds the
 * badge from App.BasketFasterProduct and then subscribes to messages from the QR product list,
 * product detail and basket pages, so the badge, the total and whether the total shows follow
 * later basket changes. Each tap handler checks the shared App.IsBusy flag before swapping
 * Application.Current.MainPage. The basket and order buttons also require a non-empty, unexpired,
 * authenticated token, and show a login popup when it is missing.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.Views.BadgeCirclePlugin;
using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.Views.PopupPage;
using Zalvaren.Dratalio.Mobile.App.ViewModels;

namespace Zalvaren.Dratalio.Mobile.App.Views.ToolBarView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ToolbarMenuQRView : ContentView
    {
		public ToolbarMenuQRView()
		{
			InitializeComponent ();

            flTotalTutar.IsVisible = true;

            // The badge count is a snapshot of the basket size at construction; later updates come
            // from the message handlers below, which set BadgeLabel directly.
            this.BindingContext = new BasketViewModel()
            {
                BasketCount = App.BasketFasterProduct.Count.ToString()

            };

            // Shows the table number when one is set, otherwise the home page text.
            if (!string.IsNullOrEmpty(App.MasaNo))
                lblHomePage.Text = App.MasaNo;
            else
                lblHomePage.Text = "Anasayfa";

            #region [QR Page]
            // The int payload becomes the badge text, while the total is recomputed from the
            // basket itself; "0.##" drops trailing zeros, so 15.00 shows as 15 and 7.25 stays
            // 7.25.
            MessagingCenter.Subscribe<ProductQRPageViewModel, int>(this, "BasketCountProductQR", (page, val) =>
            {
                BadgeLabel.Text = val.ToString();
                lblTotalTutar.Text = ApplicationResource.lang_para_birimi + ' ' + App.BasketFasterProduct.Sum(x => x.ToplamTutar).ToString("0.##");
            });
            #endregion

            #region [ProductDetail Page]
            MessagingCenter.Subscribe<ProductDetailQRPage, int>(this, "BasketCountProductDetailQR", (page, val) =>
            {
                BadgeLabel.Text = val.ToString();
                lblTotalTutar.Text = ApplicationResource.lang_para_birimi + ' ' + App.BasketFasterProduct.Sum(x => x.ToplamTutar).ToString("0.##");
            });
            #endregion

            #region [Basket Page]
            // The bool payload decides whether the total row is visible; the total text is
            // refreshed either way.
            MessagingCenter.Subscribe<BasketQRPage, bool>(this, "HideToplamTutarQR", (page, val) =>
            {
                flTotalTutar.IsVisible = val;
                lblTotalTutar.Text = ApplicationResource.lang_para_birimi + ' ' + App.BasketFasterProduct.Sum(x => x.ToplamTutar).ToString("0.##");
            });
            #endregion

            #region [Opp Page]
            // The initial total is what the table order carries, as in the handlers above: each
            // line's price times its count, with no bag (BasketQRPage sends no bag). When IsSefim
            // is set, the line price is TempSatisPlusEkFiyat. For example, 2 × 40 and 1 × 12.5
            // give 92.5.
            if (App.DefaultFirma.IsSefim)
            {
                lblTotalTutar.Text = ApplicationResource.lang_para_birimi + ' ' + App.BasketFasterProduct.Sum(x => x.TempSatisPlusEkFiyat * x.Count).ToString("0.##");
            }
            else
            {
                lblTotalTutar.Text = ApplicationResource.lang_para_birimi + ' ' + App.BasketFasterProduct.Sum(x => x.ToplamTutar).ToString("0.##");
            }
            #endregion
        }
        /// <summary>
        /// Clearing MasaNo drops the table context before returning to the main category page, so a
        /// toolbar built afterwards shows the home text instead of a table number.
        /// </summary>
        private void BtnImageLogoEvent_Clicked(object sender, EventArgs e)
        {
            // A tap while App.IsBusy is set is ignored; otherwise the flag is set before the page
            // swap, so a quick second tap cannot start another navigation.
            if (App.IsBusy)
                return;
            else
                App.IsBusy = true;

            App.MasaNo = string.Empty;
            Application.Current.MainPage = new MainCategoryPage();
        }

        private void BtnImageTabbedSearch_Clicked(object sender, EventArgs e)
        {
            if (App.IsBusy)
                return;
            else
                App.IsBusy = true;
            
            Application.Current.MainPage = new QRCategoryPage();
        }
        private void BtnImageTabbedOpport_Clicked(object sender, EventArgs e)
        {
            if (App.IsBusy)
                return;
            else
                App.IsBusy = true;

            Application.Current.MainPage = new OpportunityQRPage();
        }
        
        private async void BtnImageTabbedBasket_Clicked(object sender, EventArgs e)
        {
            // IsBusy is set only once the token check passes, so a failed check leaves the flag
            // clear and the login popup can be opened again.
            if (App.IsBusy)
                return;

            if (!string.IsNullOrEmpty(Settings.Token) &&
                   Settings.TokenExpiresDate > DateTime.Now &&
                   Settings.IsAuthenticated
                )
            {
                App.IsBusy = true;

                Application.Current.MainPage = new BasketQRPage();
            }                
            else
            {
                // The topmost open popup is dismissed first, so the login popup is not pushed on
                // top of it.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    await PopupNavigation.Instance.PopAsync(true);
                }
                await PopupNavigation.Instance.PushAsync(new LoginPopupPage(), true);
            }
        }
        private async void BtnImageTabbedOrder_Clicked(object sender, EventArgs e)
        {
            if (App.IsBusy)
                return;

            if (!string.IsNullOrEmpty(Settings.Token) &&
                   Settings.TokenExpiresDate > DateTime.Now &&
                   Settings.IsAuthenticated
                )
            {
                App.IsBusy = true;

                // Same token check as the basket button; the pending order page is created with
                // false as its argument.
                Application.Current.MainPage = new PendingOrderTableSfmPage(false);
            }                
            else
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    await PopupNavigation.Instance.PopAsync(true);
                }
                await PopupNavigation.Instance.PushAsync(new LoginPopupPage(), true);
            }
        }
    }
}
