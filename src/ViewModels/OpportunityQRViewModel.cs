using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.Views;
using Xamarin.Forms;

namespace Zalvaren.Dratalio.Mobile.App.ViewModels
{
	/// <summary>
	/// BindingContext of OpportunityQRPage (table order): the announcements of AnnouncementViewModel,
	/// opened in the QR detail page, which keeps the table number on screen.
	/// </summary>
	public class OpportunityQRViewModel : AnnouncementViewModel
	{
		ContentPage _qrPage;

		public OpportunityQRViewModel(ContentPage page) : base(page)
		{
			_qrPage = page;
			// The base constructor has created the command, so the setter takes the new one.
			CommandDuyuru = new Command(onCommandDuyuruQR);
		}

		private void onCommandDuyuruQR(object param)
		{
			var item = param as mbFasterAnnouncement;
			if (item != null)
			{
				App.OldPageCP = _qrPage;
				Application.Current.MainPage = new OpportunityDetailQRPage(item);
			}
		}
	}
}
