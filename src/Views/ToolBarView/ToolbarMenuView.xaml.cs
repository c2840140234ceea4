/*
 * A shared toolbar control that highlights the current tab, shows a badge with the basket count
 * and the basket total, and switches the app's root page when a tab is tapped. The constructor
 * registers MessagingCenter subscriptions, and other pages and view models drive the control by
 * sending messages. A message carries an Enums.Page value to restyle the tabs, an int to set the
 * badge, or a bool to show or hide the total. The int and bool handlers rebuild the total from
 * App.BasketFasterProduct each time and do not take it from the message. The four click handlers
 * share the static App.IsBusy flag, so only one navigation starts at a time.
 */
using System;
using System.Linq;
using Rg.Plugins.Popup.Services;
using Zalvaren.Dratalio.Mobile.App.Enums;
using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.Views.BadgeCirclePlugin;
using Zalvaren.Dratalio.Mobile.App.ViewModels;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Views.PopupPage;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvaren.Dratalio.Mobile.App.Views.ToolBarView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ToolbarMenuView : ContentView
    {
        /// <summary>
        /// Wires every subscription and then sets the first total, so the control is fully set up
        /// once construction returns.
        /// </summary>
        public ToolbarMenuView()
        {
            InitializeComponent();
            // The total frame starts visible and stays that way until a bool message hides it.
            flTotalTutar.IsVisible = true;
            // MessagingCenter matches both the sender type and the message name, so each of these
            // lines reacts only to its own page type, and each passes the sent Enums.Page value to
            // ToolbarMenuStyle.
            MessagingCenter.Subscribe<HomePage, Enums.Page>(this, "ToolbarMenuStyle_DashboardPage",
                (page, val) => ToolbarMenuStyle(val));
            MessagingCenter.Subscribe<ProductCategoryPage, Enums.Page>(this, "ToolbarMenuStyle_ProductMenuPage",
                (page, val) => ToolbarMenuStyle(val));
            MessagingCenter.Subscribe<OpportunityPage, Enums.Page>(this, "ToolbarMenuStyle_OpportunityPage",
                (page, val) => ToolbarMenuStyle(val));
            MessagingCenter.Subscribe<BasketPage, Enums.Page>(this, "ToolbarMenuStyle_BasketPage",
                (page, val) => ToolbarMenuStyle(val));
            // Reuses the message name used for BasketPage, but the sender type differs, so this is
            // a separate subscription and not a duplicate.
            MessagingCenter.Subscribe<BasketQRPage, Enums.Page>(this, "ToolbarMenuStyle_BasketPage",
                (page, val) => ToolbarMenuStyle(val));
            MessagingCenter.Subscribe<ProfilePage, Enums.Page>(this, "ToolbarMenuStyle_ProfilePage",
                (page, val) => ToolbarMenuStyle(val));

            // The initial badge value is the number of entries in App.BasketFasterProduct, turned
            // into a string for the view model.
            BindingContext = new BasketViewModel { BasketCount = App.BasketFasterProduct.Count.ToString() };

            // In the int handlers the payload becomes the badge text as sent, and the total is
            // summed from each item's ToplamTutar. These handlers add no PosetCanta charge. With
            // the "0.##" format, 12.5 gives "12.5", 12.345 rounds to "12.35", and 10 gives "10",
            // each after the currency text and a space.
            MessagingCenter.Subscribe<HomePageViewModel, int>(this, "BasketCountHomePage",
                (page, val) => {
                    BadgeLabel.Text = val.ToString();
                    lblTotalTutar.Text = ApplicationResource.lang_para_birimi + " " + App.BasketFasterProduct.Sum(x => x.ToplamTutar).ToString("0.##");
                });
            MessagingCenter.Subscribe<ProductPageViewModel, int>(this, "BasketCountProductPage",
                (page, val) => {
                    BadgeLabel.Text = val.ToString();
                    lblTotalTutar.Text = ApplicationResource.lang_para_birimi + " " + App.BasketFasterProduct.Sum(x => x.ToplamTutar).ToString("0.##");
                });
            MessagingCenter.Subscribe<RelatedProductViewModel, int>(this, "BasketCount_RelatedProductsVM",
                (page, val) => {
                    BadgeLabel.Text = val.ToString();
                    lblTotalTutar.Text = ApplicationResource.lang_para_birimi + " " + App.BasketFasterProduct.Sum(x => x.ToplamTutar).ToString("0.##");
                });
            // The message name is the same as for HomePageViewModel above, but because the sender
            // type is HomePage, a message from either type reaches only its own handler.
            MessagingCenter.Subscribe<HomePage, int>(this, "BasketCountHomePage",
                (page, val) => {
                    BadgeLabel.Text = val.ToString();
                    lblTotalTutar.Text = ApplicationResource.lang_para_birimi + " " + App.BasketFasterProduct.Sum(x => x.ToplamTutar).ToString("0.##");
                });
            MessagingCenter.Subscribe<ProductPage2, int>(this, "BasketCount2",
                (page, val) => {
                    BadgeLabel.Text = val.ToString();
                    lblTotalTutar.Text = ApplicationResource.lang_para_birimi + " " + App.BasketFasterProduct.Sum(x => x.ToplamTutar).ToString("0.##");
                });
            MessagingCenter.Subscribe<RelatedProducts, int>(this, "BasketCount_RelatedProducts",
                (page, val) => {
                    BadgeLabel.Text = val.ToString();
                    lblTotalTutar.Text = ApplicationResource.lang_para_birimi + " " + App.BasketFasterProduct.Sum(x => x.ToplamTutar).ToString("0.##");
                });
            MessagingCenter.Subscribe<FavoriteProductList, int>(this, "BasketCount_Favorite",
                (page, val) => {
                    BadgeLabel.Text = val.ToString();
                    lblTotalTutar.Text = ApplicationResource.lang_para_birimi + " " + App.BasketFasterProduct.Sum(x => x.ToplamTutar).ToString("0.##");
                });
            MessagingCenter.Subscribe<ProductListWithBarcodePage, int>(this, "BasketCount_Barcode",
                (page, val) => {
                    BadgeLabel.Text = val.ToString();
                    lblTotalTutar.Text = ApplicationResource.lang_para_birimi + " " + App.BasketFasterProduct.Sum(x => x.ToplamTutar).ToString("0.##");
                });
            MessagingCenter.Subscribe<ProductDetailPage, int>(this, "BasketCountProductDetail",
                (page, val) => {
                    BadgeLabel.Text = val.ToString();
                    lblTotalTutar.Text = ApplicationResource.lang_para_birimi + " " + App.BasketFasterProduct.Sum(x => x.ToplamTutar).ToString("0.##");
                });
            MessagingCenter.Subscribe<BasketPage, int>(this, "BasketCountBasketView",
                (page, val) => {
                    BadgeLabel.Text = val.ToString();
                    lblTotalTutar.Text = ApplicationResource.lang_para_birimi + " " + App.BasketFasterProduct.Sum(x => x.ToplamTutar).ToString("0.##");
                });
            MessagingCenter.Subscribe<BasketPageViewModel, int>(this, "BasketCountBasketViewModel",
                (page, val) => {
                    BadgeLabel.Text = val.ToString();
                    lblTotalTutar.Text = ApplicationResource.lang_para_birimi + " " + App.BasketFasterProduct.Sum(x => x.ToplamTutar).ToString("0.##");
                });
            // Shares its message name with the BasketPageViewModel handler and is kept apart by
            // sender type.
            MessagingCenter.Subscribe<BasketQRPageViewModel, int>(this, "BasketCountBasketViewModel",
                (page, val) => {
                    BadgeLabel.Text = val.ToString();
                    lblTotalTutar.Text = ApplicationResource.lang_para_birimi + " " + App.BasketFasterProduct.Sum(x => x.ToplamTutar).ToString("0.##");
                });
            // In the bool handlers the payload sets whether the total frame is visible. The text
            // is refreshed as well, so the frame shows the current sum when it appears again.
            MessagingCenter.Subscribe<BasketPage, bool>(this, "HideToplamTutar",
                (page, val) => {
                    flTotalTutar.IsVisible = val;
                    lblTotalTutar.Text = ApplicationResource.lang_para_birimi + " " + App.BasketFasterProduct.Sum(x => x.ToplamTutar).ToString("0.##");
                });
            MessagingCenter.Subscribe<BasketQRPage, bool>(this, "HideToplamTutar",
                (page, val) => {
                    flTotalTutar.IsVisible = val;
                    lblTotalTutar.Text = ApplicationResource.lang_para_birimi + " " + App.BasketFasterProduct.Sum(x => x.ToplamTutar).ToString("0.##");
                });
            MessagingCenter.Subscribe<ProfilePage, bool>(this, "HideToplamTutarProfile",
                (page, val) => {
                    flTotalTutar.IsVisible = val;
                    lblTotalTutar.Text = ApplicationResource.lang_para_birimi + " " + App.BasketFasterProduct.Sum(x => x.ToplamTutar).ToString("0.##");
                });
            MessagingCenter.Subscribe<PayListPopupPage, bool>(this, "HideToplamTutar_PayList",
                (page, val) => {
                    flTotalTutar.IsVisible = val;
                    lblTotalTutar.Text = ApplicationResource.lang_para_birimi + " " + App.BasketFasterProduct.Sum(x => x.ToplamTutar).ToString("0.##");
                });
            MessagingCenter.Subscribe<PaymentOnlineForm, bool>(this, "HideToplamTutar_PaymentOnlineForm",
                (page, val) => {
                    flTotalTutar.IsVisible = val;
                    lblTotalTutar.Text = ApplicationResource.lang_para_birimi + " " + App.BasketFasterProduct.Sum(x => x.ToplamTutar).ToString("0.##");
                });
            // Unlike the other bool handlers, this one also sets the label's own visibility and
            // leaves its text as it was. A later handler that shows only the frame will not make
            // the label visible again if this one hid it.
            MessagingCenter.Subscribe<OdemeFormPage, bool>(this, "HideToplamTutar_OdemeFormPage",
                (page, val) => {
                    flTotalTutar.IsVisible = val;
                    lblTotalTutar.IsVisible = val;
                });
            MessagingCenter.Subscribe<PaymentTypePage, bool>(this, "BasketToplamTutar_PaymentTypePage",
                (page, val) => {
                    flTotalTutar.IsVisible = val;
                    // Adds the bag charge as PosetCanta.Count times PosetCanta.SatisFiyati. For
                    // example, products worth 40 plus 2 bags at 0.25 give 40.5, shown as "40.5".
                    lblTotalTutar.Text = ApplicationResource.lang_para_birimi + " " + (App.BasketFasterProduct.Sum(x => x.ToplamTutar) + App.BasketOrderCard.PosetCanta.Count * App.BasketOrderCard.PosetCanta.SatisFiyati).ToString("0.##");
                });
            MessagingCenter.Subscribe<ProductDetailPageSfm, int>(this, "BasketCountProductDetail",
                (page, val) => {
                    BadgeLabel.Text = val.ToString();
                    // This handler sums TempSatisPlusEkFiyat times Count instead of ToplamTutar
                    // and does not add the PosetCanta charge.
                    lblTotalTutar.Text = ApplicationResource.lang_para_birimi + " " + App.BasketFasterProduct.Sum(x => x.TempSatisPlusEkFiyat * x.Count).ToString("0.##");
                });
            // The initial total depends on IsSefim. With it set, TempSatisPlusEkFiyat times Count
            // is summed; otherwise ToplamTutar is summed. Both branches add the PosetCanta charge.
            if (App.DefaultFirma.IsSefim)
            {
                // For example, one line with TempSatisPlusEkFiyat 15 and Count 3 gives 45. Adding
                // one bag at 0.5 makes 45.5, shown as "45.5".
                lblTotalTutar.Text = ApplicationResource.lang_para_birimi + " " + (App.BasketFasterProduct.Sum(x => x.TempSatisPlusEkFiyat * x.Count) + App.BasketOrderCard.PosetCanta.Count * App.BasketOrderCard.PosetCanta.SatisFiyati).ToString("0.##");
            }
            else
            {
                lblTotalTutar.Text = ApplicationResource.lang_para_birimi + " " + (App.BasketFasterProduct.Sum(x => x.ToplamTutar) + App.BasketOrderCard.PosetCanta.Count * App.BasketOrderCard.PosetCanta.SatisFiyati).ToString("0.##");
            }
        }

        /// <summary>
        /// The IsBusy check drops repeated taps before a second page is built. The flag is set here
        /// and not cleared anywhere in this class, so later taps on any tab do nothing until
        /// something else clears it.
        /// </summary>
        private void BtnImageLogoEvent_Clicked(object sender, EventArgs e)
        {
            if (App.IsBusy) return;
            App.IsBusy = true;
            // Assigning MainPage replaces the whole root page and does not push onto a navigation
            // stack, so nothing can be popped back to.
            Application.Current.MainPage = new HomePage(App.DefaultFirma);
        }

        /// <summary>
        /// Follows the same guard-then-replace pattern as the logo tap, with the category page as
        /// the new root.
        /// </summary>
        private void BtnImageTabbedSearch_Clicked(object sender, EventArgs e)
        {
            if (App.IsBusy) return;
            App.IsBusy = true;
            Application.Current.MainPage = new ProductCategoryPage();
        }

        /// <summary>
        /// The same pattern, with the opportunity page as the new root.
        /// </summary>
        private void BtnImageTabbedOpport_Clicked(object sender, EventArgs e)
        {
            if (App.IsBusy) return;
            App.IsBusy = true;
            Application.Current.MainPage = new OpportunityPage();
        }

        /// <summary>
        /// Returns at once while a navigation is in progress. Otherwise, the basket opens only when
        /// all three login checks hold: a non-empty token, an expiry later than now, and the
        /// authenticated flag.
        /// </summary>
        private async void BtnImageTabbedBasket_Clicked(object sender, EventArgs e)
        {
            if (App.IsBusy) return;
            if (!string.IsNullOrEmpty(Settings.Token) && Settings.TokenExpiresDate > DateTime.Now && Settings.IsAuthenticated)
            {
                // IsBusy is set only on this branch, so showing the login popup leaves the flag as
                // it was.
                App.IsBusy = true;
                // Both conditions must hold for the QR basket: IsSefim is set and MasaNo is not
                // empty. Either one failing leads to the regular BasketPage.
                if (App.DefaultFirma.IsSefim && !string.IsNullOrEmpty(App.MasaNo))
                {
                    Application.Current.MainPage = new BasketQRPage();
                }
                else
                {
                    Application.Current.MainPage = new BasketPage();
                }
            }
            else
            {
                // Only the topmost popup is removed before the login popup is pushed. If more than
                // one popup is open, the rest stay underneath it.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    await PopupNavigation.Instance.PopAsync();
                }
                // The second argument asks Rg.Plugins.Popup to animate the login popup as it
                // appears.
                await PopupNavigation.Instance.PushAsync(new LoginPopupPage(), true);
            }
        }

        /// <summary>
        /// Highlights one of the four tabs. The selected tab gets background #f5f5f5, opacity 1 and
        /// label colour #231180. The other three get white (#fff), opacity 0.7 and #555555. Any
        /// Enums.Page value that matches no branch leaves all styles as they were.
        /// </summary>
        public void ToolbarMenuStyle(Enums.Page ePage)
        {
            if (ePage == Enums.Page.DashboardPage)
            {
                slTabbedLogo.BackgroundColor = Color.FromHex("#f5f5f5");
                slTabbedProduct.BackgroundColor = Color.FromHex("#fff");
                slTabbedOpp.BackgroundColor = Color.FromHex("#fff");
                slTabbedBasket.BackgroundColor = Color.FromHex("#fff");

                slTabbedLogo.Opacity = 1;
                slTabbedProduct.Opacity = 0.7;
                slTabbedOpp.Opacity = 0.7;
                slTabbedBasket.Opacity = 0.7;

                lblHomePage.TextColor = Color.FromHex("#231180");
                lblCategory.TextColor = Color.FromHex("#555555");
                lblOpport.TextColor = Color.FromHex("#555555");
                lblBasket.TextColor = Color.FromHex("#555555");
            }
            else if (ePage == Enums.Page.ProductMenuPage)
            {
                slTabbedLogo.BackgroundColor = Color.FromHex("#fff");
                slTabbedProduct.BackgroundColor = Color.FromHex("#f5f5f5");
                slTabbedOpp.BackgroundColor = Color.FromHex("#fff");
                slTabbedBasket.BackgroundColor = Color.FromHex("#fff");

                slTabbedLogo.Opacity = 0.7;
                slTabbedProduct.Opacity = 1;
                slTabbedOpp.Opacity = 0.7;
                slTabbedBasket.Opacity = 0.7;

                lblHomePage.TextColor = Color.FromHex("#555555");
                lblCategory.TextColor = Color.FromHex("#231180");
                lblOpport.TextColor = Color.FromHex("#555555");
                lblBasket.TextColor = Color.FromHex("#555555");
            }
            else if (ePage == Enums.Page.OpportunityPage)
            {
                slTabbedLogo.BackgroundColor = Color.FromHex("#fff");
                slTabbedProduct.BackgroundColor = Color.FromHex("#fff");
                slTabbedOpp.BackgroundColor = Color.FromHex("#f5f5f5");
                slTabbedBasket.BackgroundColor = Color.FromHex("#fff");

                slTabbedLogo.Opacity = 0.7;
                slTabbedProduct.Opacity = 0.7;
                slTabbedOpp.Opacity = 1;
                slTabbedBasket.Opacity = 0.7;

                lblHomePage.TextColor = Color.FromHex("#555555");
                lblCategory.TextColor = Color.FromHex("#555555");
                lblOpport.TextColor = Color.FromHex("#231180");
                lblBasket.TextColor = Color.FromHex("#555555");
            }
            else if (ePage == Enums.Page.BasketCardPage)
            {
                slTabbedLogo.BackgroundColor = Color.FromHex("#fff");
                slTabbedProduct.BackgroundColor = Color.FromHex("#fff");
                slTabbedOpp.BackgroundColor = Color.FromHex("#fff");
                slTabbedBasket.BackgroundColor = Color.FromHex("#f5f5f5");

                slTabbedLogo.Opacity = 0.7;
                slTabbedProduct.Opacity = 0.7;
                slTabbedOpp.Opacity = 0.7;
                slTabbedBasket.Opacity = 1;

                lblHomePage.TextColor = Color.FromHex("#555555");
                lblCategory.TextColor = Color.FromHex("#555555");
                lblOpport.TextColor = Color.FromHex("#555555");
                lblBasket.TextColor = Color.FromHex("#231180");
            }
        }
    }
}
