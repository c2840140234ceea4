using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.Views;
using Zalvaren.Dratalio.Mobile.App.Views.PopupPage;
using Xamarin.Forms;

namespace Zalvaren.Dratalio.Mobile.App.ViewModels
{
	/// <summary>
	/// Commands of a product card (detail, favourite, add to basket, count up/down) shared by
	/// HomePageViewModel, RelatedProductViewModel and ProductPageViewModel. Each of them tells its own listeners about a
	/// basket change in BasketChanged, since MessagingCenter matches on the sender's type.
	/// </summary>
	public abstract class ProductCardViewModel : INotifyPropertyChanged
	{
		#region ICommands

		ICommand commandDetail;
		public ICommand CommandDetail { get { return commandDetail; } set { if (commandDetail == null) return; commandDetail = value; } }

		ICommand commandFavoriteProduct;
		public ICommand CommandFavoriteProduct { get { return commandFavoriteProduct; } set { if (commandFavoriteProduct == null) return; commandFavoriteProduct = value; } }

		ICommand commandAddBasket;
		public ICommand CommandAddBasket { get { return commandAddBasket; } set { if (commandAddBasket == null) return; commandAddBasket = value; } }

		ICommand commandUp;
		public ICommand CommandUp { get { return commandUp; } set { if (commandUp == null) return; commandUp = value; } }

		ICommand commandDown;
		public ICommand CommandDown { get { return commandDown; } set { if (commandDown == null) return; commandDown = value; } }

		#endregion

		protected ProductCardViewModel()
		{
			commandDetail = new Command(onCommandDetail);
			commandFavoriteProduct = new Command(onCommandFavoriteProduct);
			commandAddBasket = new Command(onCommandAddBasket);
			commandUp = new Command(onCommandUp);
			commandDown = new Command(onCommandDown);
		}

		/// <summary>
		/// Sends the basket messages of the concrete view model after every basket change.
		/// </summary>
		protected abstract void BasketChanged();

		protected virtual void onCommandDetail(object param)
		{
			var _mbProduct = param as mbFasterProductHelper;
			if (_mbProduct == null)
				return;

			// Restaurant (IsSefim) firms have choices/options, so they get their own detail page. Going back from
			// the detail page shows App.OldPageCP.
			if (App.DefaultFirma.IsSefim)
				Application.Current.MainPage = new ProductDetailPageSfm(_mbProduct);
			else
				Application.Current.MainPage = new ProductDetailPage(_mbProduct);
		}

		protected virtual async void onCommandFavoriteProduct(object param)
		{
			var product = param as mbFasterProductHelper;
			if (product == null)
				return;

			if (CrossConnectivity.Current.IsConnected)
			{
				if (!string.IsNullOrEmpty(Settings.Token) && Settings.TokenExpiresDate > DateTime.Now && Settings.IsAuthenticated)
				{
					// The server toggles the favourite and answers with the new state.
					var result = await App._ServiceManager.SetFavoriteProduct(product.FirmaID, product.ID);
					if (result.result_BOOL && result.result_OBJECT != null)
					{
						var mbResponse = JsonConvert.DeserializeObject<mbFasterUserFavoriteProduct>(result.result_OBJECT.ToString());
						if (mbResponse != null)
						{
							// Every local entry of this firm/product pair is dropped; an added
							// favourite comes back as the server's entry.
							App.User.ListFavoriteProduct = App.User.ListFavoriteProduct.Where(x => !(x.FirmaID == product.FirmaID && x.UrunID == product.ID)).ToList();
							if (mbResponse.IsFavorite)
							{
								App.User.ListFavoriteProduct.Add(mbResponse);
								product.FavoriteIcon = "star_active.png";
								XFToast.ShortMessage(ApplicationResource.lang_urun_favorilere_eklenmistir);
							}
							else
							{
								product.FavoriteIcon = "star_passive.png";
								XFToast.ShortMessage(ApplicationResource.lang_urun_favorilerden_cikarildi);
							}
							return;
						}
					}
					product.FavoriteIcon = "star_passive.png";
					XFToast.ShortMessage(ApplicationResource.lang_urun_favorilere_eklenemedi);
				}
				else
				{
					await PopupNavigation.Instance.PushAsync(new LoginPopupPage(), true);
				}
			}
			else
			{
				XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
			}
		}

		private async void onCommandAddBasket(object param)
		{
			var _mbProduct = param as mbFasterProductHelper;
			if (_mbProduct == null)
				return;

			// The basket holds products of one firm only; an empty basket takes any firm.
			var basketFirmaID = App.BasketFasterProduct.Select(x => x.FirmaID).Distinct().FirstOrDefault();
			if (App.BasketFasterProduct.Count > 0 && basketFirmaID != _mbProduct.FirmaID)
			{
				await Application.Current.MainPage.DisplayAlert(ApplicationResource.lang_uyari, ApplicationResource.lang_sepetinizde_baska_magazalara_ait_urun_var, "OK");
				return;
			}

			if (_mbProduct.Count == 0)
				_mbProduct.Count = 1;
			_mbProduct.ToplamTutar = _mbProduct.Count * _mbProduct.SatisFiyati;
			_mbProduct.IsShowAddButton = false;
			_mbProduct.IsShowUpDownButton = true;
			_mbProduct.BorderColor = Color.FromHex("#2e3092");
			// A product already in the basket (a firm's home page lists it under offers and best
			// sellers) keeps its one basket line: that line is raised as + does.
			if (App.BasketFasterProduct.Any(x => x.ID == _mbProduct.ID))
			{
				onCommandUp(_mbProduct);
				return;
			}
			App.BasketFasterProduct.Add(_mbProduct);

			BasketChanged();
		}

		private void onCommandUp(object param)
		{
			var _mbProduct = param as mbFasterProductHelper;
			if (_mbProduct == null)
				return;

			// A card may show a copy of the basket line (the lists are loaded from the server), so
			// the count is taken from and written to the basket line as well.
			var basketItem = App.BasketFasterProduct.FirstOrDefault(x => x.ID == _mbProduct.ID) ?? _mbProduct;
			basketItem.Count += 1;
			basketItem.ToplamTutar = basketItem.Count * basketItem.SatisFiyati;
			_mbProduct.Count = basketItem.Count;
			_mbProduct.ToplamTutar = basketItem.ToplamTutar;

			BasketChanged();
		}

		private void onCommandDown(object param)
		{
			var _mbProduct = param as mbFasterProductHelper;
			if (_mbProduct == null)
				return;

			var basketItem = App.BasketFasterProduct.FirstOrDefault(x => x.ID == _mbProduct.ID) ?? _mbProduct;

			// Going below 1 takes the product out of the basket; the card goes back to the add
			// button with the count reset to 1 for the next add.
			if (basketItem.Count <= 1)
			{
				App.BasketFasterProduct = App.BasketFasterProduct.Where(x => x.ID != _mbProduct.ID).ToList();
				_mbProduct.Count = 1;
				_mbProduct.ToplamTutar = _mbProduct.SatisFiyati;
				_mbProduct.IsShowAddButton = true;
				_mbProduct.IsShowUpDownButton = false;
				_mbProduct.BorderColor = Color.FromHex("#e5e5e5");
			}
			else
			{
				basketItem.Count -= 1;
				basketItem.ToplamTutar = basketItem.Count * basketItem.SatisFiyati;
				_mbProduct.Count = basketItem.Count;
				_mbProduct.ToplamTutar = basketItem.ToplamTutar;
			}

			BasketChanged();
		}

		public event PropertyChangedEventHandler PropertyChanged;
		protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
