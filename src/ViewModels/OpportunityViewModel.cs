using Xamarin.Forms;

namespace Zalvaren.Dratalio.Mobile.App.ViewModels
{
	/// <summary>
	/// BindingContext of OpportunityPage: the firm's announcements (offers) with the same header
	/// commands as the announcement page, so it is AnnouncementViewModel itself.
	/// </summary>
	public class OpportunityViewModel : AnnouncementViewModel
	{
		public OpportunityViewModel(ContentPage page) : base(page)
		{
		}
	}
}
