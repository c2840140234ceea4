using System.Collections.ObjectModel;
using Newtonsoft.Json;
using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.Views;
using Xamarin.Forms;

namespace Zalvaren.Dratalio.Mobile.App.ViewModels
{
	/// <summary>
	/// BindingContext of OpportunityPage: the header of AnnouncementViewModel, with the firm's offered products
	/// (MbGetListProductForOpp) as the list; a tap opens the offer in OpportunityDetailPage.
	/// </summary>
	public class OpportunityViewModel : AnnouncementViewModel
	{
		public new ObservableCollection<mbFasterOppProduct> ListDuyuru { get; } = new ObservableCollection<mbFasterOppProduct>();

		public OpportunityViewModel(ContentPage page) : base(page)
		{
			// The base constructor has created the commands, so the setters take these.
			CommandDuyuru = new Command(param =>
			{
				App.OldPageCP = page;
				Application.Current.MainPage = new OpportunityDetailPage((mbFasterOppProduct)param);
			});
			CommandRefresh = new Command(BindOpportunities);
			BindOpportunities();
		}

		private async void BindOpportunities()
		{
			var result = await App._ServiceManager.GetListProductForOpp(new mbFasterProductHelper() { FirmaID = App.DefaultFirma.ID }, Settings.LanguageCode);
			ListDuyuru.Clear();
			if (result.result_BOOL && result.result_OBJECT != null)
				foreach (var item in JsonConvert.DeserializeObject<ObservableCollection<mbFasterOppProduct>>(result.result_OBJECT.ToString()))
					ListDuyuru.Add(item);
		}
	}
}
