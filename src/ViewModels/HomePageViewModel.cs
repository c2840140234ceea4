using System.Windows.Input;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.Views;
using Xamarin.Forms;

namespace Zalvaren.Dratalio.Mobile.App.ViewModels
{
	/// <summary>
	/// BindingContext of HomePage. The page loads its lists itself; the item templates take the
	/// commands from here (announcement tap and the product card commands).
	/// </summary>
	public class HomePageViewModel : ProductCardViewModel
	{
		ICommand commandAnnouncement;
		public ICommand CommandAnnouncement { get { return commandAnnouncement; } set { if (commandAnnouncement == null) return; commandAnnouncement = value; } }

		public HomePageViewModel(mbFirma firma)
		{
			commandAnnouncement = new Command(onCommandAnnouncement);
		}

		private void onCommandAnnouncement(object param)
		{
			var item = param as mbFasterAnnouncement;
			if (item != null)
			{
				// The firm's announcements page; HomePage has stored itself in App.OldPageCP, which that page goes back to.
				Application.Current.MainPage = new Announcement();
			}
		}

		protected override void BasketChanged()
		{
			// The toolbar shows the number of basket lines and recomputes the total.
			MessagingCenter.Send(this, "BasketCountHomePage", App.BasketFasterProduct.Count);
		}
	}
}
