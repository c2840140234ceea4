/*
 * Shows an announcement through AnnouncementDetayViewModel, with the table number and the default
 * firm's name. The hardware back button returns to App.OldPageCP as it is when pressed, while the
 * on-screen back button always goes to a new OpportunityQRPage.
 */
using System;

using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.ViewModels;
using Zalvaren.Dratalio.Mobile.App.Models;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Application = Xamarin.Forms.Application;
using Rg.Plugins.Popup.Services;


namespace Zalvaren.Dratalio.Mobile.App.Views {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class OpportunityDetailQRPage : ContentPage
	{
		public OpportunityDetailQRPage(mbFasterAnnouncement mb) {
			InitializeComponent();
			On<iOS>().SetUseSafeArea(true);
			BindingContext = new AnnouncementDetayViewModel(mb);

			lblMasaNo.Text = "Masa No: " + App.MasaNo;
			lblFirmaName.Text = App.DefaultFirma.Adi;
		}


		protected override bool OnBackButtonPressed() {
			if (PopupNavigation.Instance.PopupStack.Count > 0)
			{
				PopupNavigation.Instance.PopAsync();
			}

			// Read when back is pressed, not captured at construction.
			Application.Current.MainPage = App.OldPageCP;
			return true;
		}


		private async void ImgSearch_Tapped(object sender, EventArgs e) {
			App.OldPageCP = this;
			await PopupNavigation.Instance.PushAsync(new PopupPage.SearchPage());
		}


		private async void BtnBack_Clicked(object sender, EventArgs e) {
			await btnBackImage.ScaleTo(1.2, 200, Easing.Linear);

			if (PopupNavigation.Instance.PopupStack.Count > 0)
			{
				await PopupNavigation.Instance.PopAsync();
			}
			// A new OpportunityQRPage is built on each press rather than reusing an earlier
			// instance.
			Application.Current.MainPage = new OpportunityQRPage();
			await btnBackImage.ScaleTo(1.0, 200, Easing.Linear);
		}
	}
}
