/*
 * Builds the `DataTemplate` that turns each product item into a fixed-size card on `HomePage`.
 * Display controls bind to properties of the item itself, such as `ImageUrl`, `UrunAdi`, `Birim`,
 * `SatisFiyati` and `Count`. Taps and buttons bind their commands to the page's `BindingContext`
 * and pass the item as the command parameter. Visibility flags on the item decide which price
 * label shows, and whether the add button or the minus/entry/plus stepper shows.
 */
using Xamarin.Forms;
using Xamarin.Essentials;


using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.CustomElement;

namespace Zalvaren.Dratalio.Mobile.App.Views
{
    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// Returns a new template instance on each call; the factory lambda inside runs once per
        /// realised cell, so every card gets its own controls and gesture recognizers.
        /// </summary>
        private DataTemplate CreateProductItemTemplate()
        {
            // The lambda captures `this` (the page), which the command bindings below use as their
            // source.
            return new DataTemplate(() =>
            {
                var fContent = new Frame
                {
                    Padding = new Thickness(5),
                    HasShadow = false,
                    CornerRadius = 5,
                    BackgroundColor = Color.White,
                    HeightRequest = 230,
                    WidthRequest = 150
                };
                // The border colour comes from the item, so each card's outline can differ.
                fContent.SetBinding(Frame.BorderColorProperty, "BorderColor");

                var content = new StackLayout { BackgroundColor = Color.Transparent };

                // One star row, with columns split 85:15: the image takes the wider column and the
                // favourite icon the narrow right-hand one. Inside the 150-wide frame with 5
                // padding on each side, that is roughly 119 and 21 units.
                var grid = new Grid();
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(85, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });

                var imageFrame = new Frame
                {
                    BorderColor = Color.White,
                    Padding = new Thickness(10),
                    HasShadow = false,
                    CornerRadius = 2,
                    BackgroundColor = Color.FromHex("#FDFDFD")
                };
                var detailTap = new TapGestureRecognizer();
                // Within a template, the default binding source is the item, which has no
                // commands. Setting `source: this` resolves the path against the page instead, so
                // `CommandDetail` is read from the page's `BindingContext`.
                detailTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.CommandDetail", source: this));
                // The "." path binds the parameter to the cell's `BindingContext`, i.e. the tapped
                // product item.
                detailTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                // The tap is attached to the image frame, so only the picture area opens the
                // detail, not the whole card.
                imageFrame.GestureRecognizers.Add(detailTap);

                var productImage = new Image
                {
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 80
                };
                // `ImageUrl` is bound to `Image.Source`, so the string value is converted to an
                // image source when applied.
                productImage.SetBinding(Image.SourceProperty, "ImageUrl");
                imageFrame.Content = productImage;
                grid.Children.Add(imageFrame, 0, 0);

                var favoriteLayout = new StackLayout();
                var favoriteTap = new TapGestureRecognizer();
                // Follows the same page-sourced pattern as the detail tap, with the item as
                // parameter. The gesture sits on the surrounding layout rather than the icon, so
                // the whole right column takes the tap.
                favoriteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.CommandFavoriteProduct", source: this));
                favoriteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                favoriteLayout.GestureRecognizers.Add(favoriteTap);

                var favoriteImage = new Image
                {
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Start,
                    HeightRequest = 30,
                    WidthRequest = 30
                };
                // The icon image comes from the item's `FavoriteIcon`, so toggling favourite only
                // needs that property to change and notify.
                favoriteImage.SetBinding(Image.SourceProperty, "FavoriteIcon");
                favoriteLayout.Children.Add(favoriteImage);
                grid.Children.Add(favoriteLayout, 1, 0);

                var gridHolder = new StackLayout();
                // The grid is wrapped in its own `StackLayout` before joining the card's vertical
                // stack.
                gridHolder.Children.Add(grid);
                content.Children.Add(gridHolder);

                var nameLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Center,
                    Padding = new Thickness(5, 0, 5, 0),
                    HeightRequest = 40
                };
                // The name row has a fixed height of 40, which keeps cards aligned whatever the
                // name length; longer text may not fit.
                var nameLabel = new Label
                {
                    FontSize = 12,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#2E3092")
                };
                nameLabel.SetBinding(Label.TextProperty, "UrunAdi");
                nameLayout.Children.Add(nameLabel);
                content.Children.Add(nameLayout);

                var unitLayout = new StackLayout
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
                unitLayout.Children.Add(unitLabel);
                content.Children.Add(unitLayout);

                var priceLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Center
                };
                // The currency text is fetched once as a plain string when the cell is created. It
                // is not bound, so it does not follow later changes.
                var currencyLabel = new Label
                {
                    Text = (string)new TranslateExtension { Text = "lang_para_birimi" }.ProvideValue(null),
                    FontSize = 16,
                    Margin = new Thickness(10, 0, 0, 0)
                };
                priceLayout.Children.Add(currencyLabel);

                var priceLabel = new Label
                {
                    FontSize = 16,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.Black,
                    Margin = new Thickness(0, 0, 10, 0)
                };
                // `SatisFiyati` and `TempSatisPlusEkFiyat` sit side by side after the currency
                // label. Each is shown or hidden by its own boolean on the item; if both flags are
                // true, both prices appear.
                priceLabel.SetBinding(Label.TextProperty, "SatisFiyati");
                priceLabel.SetBinding(VisualElement.IsVisibleProperty, "IsShowSatisFiyati");
                priceLayout.Children.Add(priceLabel);

                var extraPriceLabel = new Label
                {
                    FontSize = 16,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.Red,
                    Margin = new Thickness(0, 0, 10, 0)
                };
                // The red label binds to `TempSatisPlusEkFiyat` and is shown when
                // `IsTempSatisPlusEkFiyat` is true.
                extraPriceLabel.SetBinding(Label.TextProperty, "TempSatisPlusEkFiyat");
                extraPriceLabel.SetBinding(VisualElement.IsVisibleProperty, "IsTempSatisPlusEkFiyat");
                priceLayout.Children.Add(extraPriceLabel);
                content.Children.Add(priceLayout);

                var basketLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };

                var btnAddBasket = new Button
                {
                    Text = (string)new TranslateExtension { Text = "lang_sepete_ekle" }.ProvideValue(null),
                    Image = "sepete_ekle24.png",
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 35,
                    Padding = new Thickness(15, 0, 15, 0),
                    FontSize = 12,
                    TextColor = Color.Black,
                    BackgroundColor = Color.FromHex("#D1D1D1")
                };
                // `IsShowAddButton` and `IsShowUpDownButton` (below) are independent item flags.
                // Showing the add button versus the stepper relies on the item keeping them
                // opposite.
                btnAddBasket.SetBinding(VisualElement.IsVisibleProperty, "IsShowAddButton");
                btnAddBasket.SetBinding(Button.CommandParameterProperty, ".");
                // Set after `CommandParameter` so the item is already the parameter when the
                // command is attached and its can-execute state is evaluated.
                btnAddBasket.SetBinding(Button.CommandProperty, new Binding("BindingContext.CommandAddBasket", source: this));
                basketLayout.Children.Add(btnAddBasket);

                var slAddedBasketScreen = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    BackgroundColor = Color.FromHex("#E1E1E1")
                };
                // The whole stepper (minus, count, plus) is toggled as one block by this single
                // flag.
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
                // Decrement goes through the page's `CommandDown` with the item as parameter; any
                // lower limit on the count is left to that command.
                downButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.CommandDown", source: this));
                slAddedBasketScreen.Children.Add(downButton);

                var txtCount = new CustomEntry
                {
                    WidthRequest = 50,
                    HorizontalOptions = LayoutOptions.Center,
                    Keyboard = Keyboard.Numeric,
                    HorizontalTextAlignment = TextAlignment.Center,
                    HeightRequest = 35,
                    TextColor = Color.Black,
                    FontSize = 14,
                    FontAttributes = FontAttributes.Bold
                };
                // `Entry.Text` binds two-way by default, so typed input is written back to
                // `Count`. The numeric keyboard is only a hint and does not stop non-numeric text
                // from reaching the binding.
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
                    FontSize = 14,
                    FontAttributes = FontAttributes.Bold,
                    BackgroundColor = Color.FromHex("#CCCCCC")
                };
                upButton.SetBinding(Button.CommandParameterProperty, ".");
                // Increment mirrors the minus button through `CommandUp`, so both buttons and the
                // entry all act on the same item's `Count`.
                upButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.CommandUp", source: this));
                slAddedBasketScreen.Children.Add(upButton);

                basketLayout.Children.Add(slAddedBasketScreen);
                content.Children.Add(basketLayout);

                // The card's stack becomes the outer frame's only content. The frame is what the
                // template returns for each item.
                fContent.Content = content;
                return fContent;
            });
        }
    }
}
