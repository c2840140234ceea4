// Stand-in for dotMorten.Xamarin.Forms.AutoSuggestBox: a text box with a suggestion list whose typing, choosing and submitting are driven through its members instead of a native renderer.
using System.Collections;
using Xamarin.Forms;

namespace dotMorten.Xamarin.Forms
{
    /// <summary>Event handler whose sender is typed (the app's handlers take an AutoSuggestBox sender).</summary>
    public delegate void TypedEventHandler<TSender, TArgs>(TSender sender, TArgs args);

    public enum AutoSuggestionBoxTextChangeReason
    {
        /// <summary>The user typed the text.</summary>
        UserInput,
        /// <summary>The text was set to a chosen suggestion.</summary>
        SuggestionChosen
    }

    public class AutoSuggestBoxTextChangedEventArgs : System.EventArgs
    {
        public AutoSuggestBoxTextChangedEventArgs(AutoSuggestionBoxTextChangeReason reason) => Reason = reason;

        public AutoSuggestionBoxTextChangeReason Reason { get; }
    }

    public class AutoSuggestBoxSuggestionChosenEventArgs : System.EventArgs
    {
        public AutoSuggestBoxSuggestionChosenEventArgs(object selectedItem) => SelectedItem = selectedItem;

        public object SelectedItem { get; }
    }

    public class AutoSuggestBoxQuerySubmittedEventArgs : System.EventArgs
    {
        public AutoSuggestBoxQuerySubmittedEventArgs(string queryText, object chosenSuggestion)
        {
            QueryText = queryText;
            ChosenSuggestion = chosenSuggestion;
        }

        public string QueryText { get; }

        /// <summary>The suggestion picked from the list; null when the typed text was submitted.</summary>
        public object ChosenSuggestion { get; }
    }

    /// <summary>
    /// Text stands for what the user types (the app never sets it itself): every change of Text
    /// raises TextChanged with Reason UserInput. ChooseSuggestion(item) is a pick from the
    /// suggestion list: Text becomes the item's text (TextChanged, Reason SuggestionChosen), then
    /// SuggestionChosen and QuerySubmitted (ChosenSuggestion = item) are raised. SubmitQuery() is
    /// the enter key: QuerySubmitted with the current text and no chosen suggestion.
    /// </summary>
    public class AutoSuggestBox : View
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(AutoSuggestBox), string.Empty, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((AutoSuggestBox)b).OnTextChanged());

        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(AutoSuggestBox), null);

        AutoSuggestionBoxTextChangeReason _reason = AutoSuggestionBoxTextChangeReason.UserInput;

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>The suggestions shown under the box.</summary>
        public IList ItemsSource
        {
            get => (IList)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public event TypedEventHandler<AutoSuggestBox, AutoSuggestBoxTextChangedEventArgs> TextChanged;

        public event TypedEventHandler<AutoSuggestBox, AutoSuggestBoxSuggestionChosenEventArgs> SuggestionChosen;

        public event TypedEventHandler<AutoSuggestBox, AutoSuggestBoxQuerySubmittedEventArgs> QuerySubmitted;

        void OnTextChanged() => TextChanged?.Invoke(this, new AutoSuggestBoxTextChangedEventArgs(_reason));

        /// <summary>The user picks <paramref name="item"/> from the suggestion list.</summary>
        public void ChooseSuggestion(object item)
        {
            _reason = AutoSuggestionBoxTextChangeReason.SuggestionChosen;
            try
            {
                Text = item?.ToString() ?? string.Empty;
            }
            finally
            {
                _reason = AutoSuggestionBoxTextChangeReason.UserInput;
            }
            SuggestionChosen?.Invoke(this, new AutoSuggestBoxSuggestionChosenEventArgs(item));
            QuerySubmitted?.Invoke(this, new AutoSuggestBoxQuerySubmittedEventArgs(Text, item));
        }

        /// <summary>The user submits the typed text (enter key / search button of the keyboard).</summary>
        public void SubmitQuery() => QuerySubmitted?.Invoke(this, new AutoSuggestBoxQuerySubmittedEventArgs(Text, null));
    }
}
