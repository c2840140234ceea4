using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Xamarin.Forms;

namespace Zalvaren.Dratalio.Mobile.App.ViewModels
{
	/// <summary>
	/// BindingContext of ProductDetailPageSfm (restaurant product, IsSefim): loads the product's two choice lists
	/// and its options, writes the selection into the product (Choice1, Choice2, Options) and
	/// reprices it with SefimPriceRefresh. The page's add button copies the product into the basket.
	/// </summary>
	public class ProductDetailSfmViewModel : INotifyPropertyChanged
	{
		#region ICommands

		ICommand commandPlusClick;
		public ICommand CommandPlusClick { get { return commandPlusClick; } set { if (commandPlusClick == null) return; commandPlusClick = value; } }

		ICommand commandMinusClick;
		public ICommand CommandMinusClick { get { return commandMinusClick; } set { if (commandMinusClick == null) return; commandMinusClick = value; } }

		#endregion

		#region Binding Members

		ObservableCollection<Choice1> _choicesList1;
		public ObservableCollection<Choice1> ChoicesList1
		{
			get
			{
				if (_choicesList1 == null)
				{
					_choicesList1 = new ObservableCollection<Choice1>();
				}
				return _choicesList1;
			}
			set
			{
				_choicesList1 = value;
				OnPropertyChanged("ChoicesList1");
			}
		}

		ObservableCollection<Choice2> _choicesList2;
		public ObservableCollection<Choice2> ChoicesList2
		{
			get
			{
				if (_choicesList2 == null)
				{
					_choicesList2 = new ObservableCollection<Choice2>();
				}
				return _choicesList2;
			}
			set
			{
				_choicesList2 = value;
				OnPropertyChanged("ChoicesList2");
			}
		}

		ObservableCollection<Option> _optionsList;
		public ObservableCollection<Option> OptionsList
		{
			get
			{
				if (_optionsList == null)
				{
					_optionsList = new ObservableCollection<Option>();
				}
				return _optionsList;
			}
			set
			{
				_optionsList = value;
				OnPropertyChanged("OptionsList");
			}
		}

		Choice1 _selectedChoice1;
		public Choice1 SelectedChoice1
		{
			get { return _selectedChoice1; }
			set
			{
				_selectedChoice1 = value;
				// The add button reads Choice1.Name, so "nothing chosen" is an empty choice.
				_product.Choice1 = value ?? new Choice1();
				PriceRefresh();
				OnPropertyChanged("SelectedChoice1");
			}
		}

		Choice2 _selectedChoice2;
		public Choice2 SelectedChoice2
		{
			get { return _selectedChoice2; }
			set
			{
				_selectedChoice2 = value;
				_product.Choice2 = value ?? new Choice2();
				PriceRefresh();
				OnPropertyChanged("SelectedChoice2");
			}
		}

		string _totalPriceString;
		public string TotalPriceString
		{
			get { return _totalPriceString; }
			set
			{
				_totalPriceString = value;
				OnPropertyChanged("TotalPriceString");
			}
		}

		#endregion

		protected mbFasterProductHelper _product;

		public ProductDetailSfmViewModel(mbFasterProductHelper product)
		{
			// A product that was not found (the page shows the message) is worked on as an empty one.
			_product = product ?? new mbFasterProductHelper();

			commandPlusClick = new Command(onCommandPlusClick);
			commandMinusClick = new Command(onCommandMinusClick);

			// The page opens with nothing chosen: the price is the base price (TempSatisFiyati).
			// A new Options collection, since basket lines copied from this product hold the old one.
			_product.Choice1 = new Choice1();
			_product.Choice2 = new Choice2();
			_product.Options = new ObservableCollection<Option>();
			PriceRefresh();

			BindDataAsync();
		}

		private async void BindDataAsync()
		{
			if (CrossConnectivity.Current.IsConnected)
			{
				try
				{
					var result1 = await App._ServiceManager.GetListChoise1(_product);
					if (result1.result_BOOL && result1.result_OBJECT != null)
					{
						foreach (var item in JsonConvert.DeserializeObject<List<Choice1>>(result1.result_OBJECT.ToString()))
							ChoicesList1.Add(item);
					}

					var result2 = await App._ServiceManager.GetListChoise2(_product);
					if (result2.result_BOOL && result2.result_OBJECT != null)
					{
						foreach (var item in JsonConvert.DeserializeObject<List<Choice2>>(result2.result_OBJECT.ToString()))
							ChoicesList2.Add(item);
					}

					var resultOptions = await App._ServiceManager.GetListOptions(_product);
					if (resultOptions.result_BOOL && resultOptions.result_OBJECT != null)
					{
						foreach (var item in JsonConvert.DeserializeObject<List<Option>>(resultOptions.result_OBJECT.ToString()))
						{
							OptionsList.Add(item);
							// An option that comes with a count is already chosen.
							if (item.Adet > 0)
								_product.Options.Add(item);
						}
						PriceRefresh();
					}
				}
				catch (Exception)
				{
					// A request that failed or an answer that could not be read leaves the lists as
					// they are and shows the connection message.
					XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
				}
			}
			else
			{
				XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
			}
		}

		private void onCommandPlusClick(object param)
		{
			var option = param as Option;
			if (option == null)
				return;

			// MaxSelection 0 means no upper limit.
			if (option.MaxSelection > 0 && option.Adet >= option.MaxSelection)
				return;

			option.Adet += 1;
			if (!_product.Options.Contains(option))
				_product.Options.Add(option);
			PriceRefresh();
		}

		private void onCommandMinusClick(object param)
		{
			var option = param as Option;
			if (option == null || option.Adet <= 0)
				return;

			option.Adet -= 1;
			if (option.Adet == 0)
				_product.Options.Remove(option);
			PriceRefresh();
		}

		/// <summary>
		/// Prices the product from its base price, choices and options (mbFasterProductHelper's
		/// rule) and shows the result.
		/// </summary>
		void PriceRefresh()
		{
			_product.SefimPriceRefresh();
			TotalPriceString = string.Format("{0:0.00}", _product.SatisFiyati);
		}

		public event PropertyChangedEventHandler PropertyChanged;
		protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
