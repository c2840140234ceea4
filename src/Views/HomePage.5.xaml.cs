using Zalvaren.Dratalio.Mobile.App.CustomElement;
using Zalvaren.Dratalio.Mobile.App.Language;
using Xamarin.Forms;

namespace Zalvaren.Dratalio.Mobile.App.Views
{
    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// Builds one product card for use as an item template; every binding path without an
        /// explicit source resolves against the card's BindingContext, which is the product item.
        /// </summary>
        private object LoadProductItemTemplate()
        {
            // Item templates get the product as BindingContext, so page-level commands are reached
            // through this named page element; if no element named "HomePageName" exists, the
            // command bindings resolve to nothing and taps do nothing.
            var pageReference = this.FindByName<Element>("HomePageName");

            var fContent = new Frame
            {
                StyleId = "fContent",
                Padding = new Thickness(5),
                HasShadow = false,
                CornerRadius = 5f,
                BackgroundColor = Color.White,
                HeightRequest = 230,
                WidthRequest = 150
            };
            fContent.SetBinding(Frame.BorderColorProperty, "BorderColor");

            var content = new StackLayout { BackgroundColor = Color.Transparent };

            var imageArea = new StackLayout();
            var imageGrid = new Grid();
            imageGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            // Star widths 85 and 15 split the row proportionally: on a 150-wide card about 85%
            // goes to the image and 15% to the favourite icon.
            imageGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(85, GridUnitType.Star) });
            imageGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });

            var imageFrame = new Frame
            {
                BorderColor = Color.White,
                Padding = new Thickness(10),
                HasShadow = false,
                CornerRadius = 2f,
                BackgroundColor = Color.FromHex("#FDFDFD")
            };
            Grid.SetRow(imageFrame, 0);
            Grid.SetColumn(imageFrame, 0);
            var detailTap = new TapGestureRecognizer();
            // Binding through BindingContext of the page means the command is read from the page's
            // view model, not from the product item.
            detailTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.CommandDetail", source: pageReference));
            // "." passes the whole product item as the parameter, so one page command can serve
            // every card.
            detailTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            imageFrame.GestureRecognizers.Add(detailTap);
            var productImage = new Image
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 80
            };
            productImage.SetBinding(Image.SourceProperty, "ImageUrl");
            imageFrame.Content = productImage;
            imageGrid.Children.Add(imageFrame);

            // The tap sits on this StackLayout rather than on the image, so the whole right-hand
            // column of the grid is the tap target.
            var favoriteArea = new StackLayout();
            Grid.SetRow(favoriteArea, 0);
            Grid.SetColumn(favoriteArea, 1);
            var favoriteTap = new TapGestureRecognizer();
            favoriteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.CommandFavoriteProduct", source: pageReference));
            favoriteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            favoriteArea.GestureRecognizers.Add(favoriteTap);
            var favoriteImage = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 30,
                WidthRequest = 30
            };
            favoriteImage.SetBinding(Image.SourceProperty, "FavoriteIcon");
            favoriteArea.Children.Add(favoriteImage);
            imageGrid.Children.Add(favoriteArea);

            imageArea.Children.Add(imageGrid);
            content.Children.Add(imageArea);

            var nameArea = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Padding = new Thickness(5, 0, 5, 0),
                HeightRequest = 40
            };
            var nameLabel = new Label
            {
                FontSize = 12,
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#2E3092")
            };
            nameLabel.SetBinding(Label.TextProperty, "UrunAdi");
            nameArea.Children.Add(nameLabel);
            content.Children.Add(nameArea);

            var unitArea = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Padding = new Thickness(5, 0, 5, 0),
                HeightRequest = 20
            };
            var unitLabel = new Label
            {
                FontSize = 12,
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#888888")
            };
            unitLabel.SetBinding(Label.TextProperty, "Birim");
            unitArea.Children.Add(unitLabel);
            content.Children.Add(unitArea);

            var priceArea = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center
            };
            // ProvideValue is called once here, so the currency text is fixed when the card is
            // created and does not follow a later language change.
            var currencyLabel = new Label
            {
                Text = (string)new TranslateExtension { Text = "lang_para_birimi" }.ProvideValue(null),
                FontSize = 16,
                Margin = new Thickness(10, 0, 0, 0)
            };
            priceArea.Children.Add(currencyLabel);
            var priceLabel = new Label
            {
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black,
                Margin = new Thickness(0, 0, 10, 0)
            };
            priceLabel.SetBinding(Label.TextProperty, "SatisFiyati");
            // The regular price and the marked-up price each carry their own visibility flag; the
            // item must keep at most one of them true, or both prices show side by side.
            priceLabel.SetBinding(VisualElement.IsVisibleProperty, "IsShowSatisFiyati");
            priceArea.Children.Add(priceLabel);
            var extraPriceLabel = new Label
            {
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Red,
                Margin = new Thickness(0, 0, 10, 0)
            };
            extraPriceLabel.SetBinding(Label.TextProperty, "TempSatisPlusEkFiyat");
            extraPriceLabel.SetBinding(VisualElement.IsVisibleProperty, "IsTempSatisPlusEkFiyat");
            priceArea.Children.Add(extraPriceLabel);
            content.Children.Add(priceArea);

            var basketArea = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };

            // Its text is also read once at creation, like the currency label.
            var btnAddBasket = new Button
            {
                StyleId = "btnAddBasket",
                Text = (string)new TranslateExtension { Text = "lang_sepete_ekle" }.ProvideValue(null),
                Image = "sepete_ekle24.png",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 35,
                Padding = new Thickness(15, 0, 15, 0),
                FontSize = 12,
                TextColor = Color.Black,
                BackgroundColor = Color.FromHex("#D1D1D1")
            };
            // IsShowAddButton and IsShowUpDownButton together choose between the add button and
            // the quantity controls; the item is expected to set exactly one of them so the card
            // shows a single basket state.
            btnAddBasket.SetBinding(VisualElement.IsVisibleProperty, "IsShowAddButton");
            btnAddBasket.SetBinding(Button.CommandParameterProperty, ".");
            btnAddBasket.SetBinding(Button.CommandProperty, new Binding("BindingContext.CommandAddBasket", source: pageReference));
            basketArea.Children.Add(btnAddBasket);

            var slAddedBasketScreen = new StackLayout
            {
                StyleId = "slAddedBasketScreen",
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.FromHex("#E1E1E1")
            };
            slAddedBasketScreen.SetBinding(VisualElement.IsVisibleProperty, "IsShowUpDownButton");

            var downButton = new Button
            {
                WidthRequest = 30,
                HorizontalOptions = LayoutOptions.Start,
                Text = "-",
                HeightRequest = 35,
                Padding = new Thickness(0, 5, 0, 5),
                TextColor = Color.Black,
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                BackgroundColor = Color.FromHex("#CCCCCC")
            };
            downButton.SetBinding(Button.CommandParameterProperty, ".");
            downButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.CommandDown", source: pageReference));
            slAddedBasketScreen.Children.Add(downButton);

            // Numeric keyboard only limits the on-screen keys; the text can still be empty or not
            // a whole number, and the Count binding has to cope with that.
            var txtCount = new CustomEntry
            {
                StyleId = "txtCount",
                WidthRequest = 50,
                HorizontalOptions = LayoutOptions.Center,
                Keyboard = Keyboard.Numeric,
                HorizontalTextAlignment = TextAlignment.Center,
                HeightRequest = 35,
                TextColor = Color.Black,
                FontSize = 14,
                FontAttributes = FontAttributes.Bold
            };
            // Entry.Text binds two-way by default, so typing here writes back to Count on the item
            // without going through CommandUp or CommandDown.
            txtCount.SetBinding(Entry.TextProperty, "Count");
            slAddedBasketScreen.Children.Add(txtCount);

            var upButton = new Button
            {
                WidthRequest = 30,
                HorizontalOptions = LayoutOptions.End,
                Text = "+",
                HeightRequest = 35,
                Padding = new Thickness(0, 5, 0, 5),
                TextColor = Color.Black,
                FontSize = 12,
                FontAttributes = FontAttributes.Bold,
                BackgroundColor = Color.FromHex("#CCCCCC")
            };
            upButton.SetBinding(Button.CommandParameterProperty, ".");
            upButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.CommandUp", source: pageReference));
            slAddedBasketScreen.Children.Add(upButton);

            basketArea.Children.Add(slAddedBasketScreen);
            content.Children.Add(basketArea);

            fContent.Content = content;
            return fContent;
        }
    }
}
