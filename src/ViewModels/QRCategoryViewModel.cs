/*
 * Shows the top-level categories of App.DefaultFirma for a table order and opens a category's
 * products on tap. The constructor creates CommandCategory and starts BindDataAsync. BindDataAsync
 * reuses App.ListCategory or fetches and caches it there, then refills ListCategory in place.
 * onCommandCategory then replaces MainPage with ProductQRPage.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.Views;
using Xamarin.Forms;

namespace Zalvaren.Dratalio.Mobile.App.ViewModels
{
	/// <summary>
	/// BindingContext of QRCategoryPage: the top-level product categories of App.DefaultFirma (the
	/// firm of the scanned table); a tap opens the category's products for the table.
	/// </summary>
	public class QRCategoryViewModel : INotifyPropertyChanged
	{
		ICommand commandCategory;
		/// <summary>
		/// The setter does nothing while the field is null; once the constructor has created the
		/// command, a new value replaces it.
		/// </summary>
		public ICommand CommandCategory { get { return commandCategory; } set { if (commandCategory == null) return; commandCategory = value; } }

		ObservableCollection<mbFasterProductCategory> _listCategory;
		public ObservableCollection<mbFasterProductCategory> ListCategory
		{
			get
			{
				// Created on first read, so bindings and BindDataAsync never get null.
				// BindDataAsync clears and refills this same instance, so the view updates through
				// collection events rather than PropertyChanged.
				if (_listCategory == null)
				{
					_listCategory = new ObservableCollection<mbFasterProductCategory>();
				}
				return _listCategory;
			}
			set
			{
				_listCategory = value;
				OnPropertyChanged("ListCategory");
			}
		}

		public QRCategoryViewModel()
		{
			commandCategory = new Command(onCommandCategory);
			// Not awaited: the constructor returns at once, and ListCategory fills when the
			// service call completes.
			BindDataAsync();
		}

		private async void BindDataAsync()
		{
			if (CrossConnectivity.Current.IsConnected)
			{
				// The cached categories are reused only when they belong to this firm, as on
				// ProductCategoryPage.
				if (App.ListCategory == null || App.ListCategory.Count == 0 || App.ListCategory.Select(x => x.FirmaID).FirstOrDefault() != App.DefaultFirma.ID)
				{
					var result = await App._ServiceManager.GetListProductCategory(App.DefaultFirma.ID, Settings.LanguageCode);
					if (result.result_BOOL && result.result_OBJECT != null)
					{
						App.ListCategory = JsonConvert.DeserializeObject<List<mbFasterProductCategory>>(result.result_OBJECT.ToString());
					}
				}

				ListCategory.Clear();
				if (App.ListCategory != null)
				{
					// ParentID 0 marks a top-level category; with cached ParentIDs 0, 0 and 5, two
					// categories are shown.
					foreach (var item in App.ListCategory.Where(x => x.ParentID == 0))
					{
						ListCategory.Add(item);
					}
				}
			}
			else
			{
				XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
			}
		}

		private void onCommandCategory(object param)
		{
			var category = param as mbFasterProductCategory;
			if (category != null)
			{
				// QRCategoryPage has stored itself in App.OldPageCP for the way back.
				Application.Current.MainPage = new ProductQRPage(category);
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;
		void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
