// Small working replacement for Rg.Plugins.Popup's PopupNavigation (Rg.Plugins.Popup.Services): a LIFO stack of popup pages.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public sealed class PopupNavigation
    {
        public static PopupNavigation Instance { get; } = new PopupNavigation();

        readonly List<PopupPage> _stack = new List<PopupPage>();

        PopupNavigation() { }

        /// <summary>
        /// The open popups, oldest first (top = last). A copy taken at the call: the app pops
        /// "Count" times over a list it read before popping and expects every popup closed.
        /// </summary>
        public IReadOnlyList<PopupPage> PopupStack => _stack.ToArray();

        /// <summary>
        /// Shows the page above the current main page and any older popup. The page joins the
        /// application (resources, modal navigation) and counts as shown by the platform, so its
        /// DisplayAlert completes; its OnAppearing runs.
        /// </summary>
        public Task PushAsync(PopupPage page, bool animate = true)
        {
            if (_stack.Contains(page))
                return Task.FromException(new InvalidOperationException("The page is already in PopupStack."));

            var app = Application.Current;
            if (app != null)
            {
                page.Parent = app;
                page.NavigationProxy.Inner = app.NavigationProxy;
            }
            page.IsPlatformEnabled = true;
            _stack.Add(page);
            page.SendAppearing();
            return Task.CompletedTask;
        }

        /// <summary>Closes the top popup; its OnDisappearing runs. Faults when no popup is open.</summary>
        public Task PopAsync(bool animate = true)
        {
            if (_stack.Count == 0)
                return Task.FromException(new IndexOutOfRangeException("No Page in PopupStack"));

            var page = _stack[_stack.Count - 1];
            _stack.RemoveAt(_stack.Count - 1);
            page.SendDisappearing();
            if (page.Parent == Application.Current)
            {
                page.Parent = null;
                // Leaving the application clears the page's navigation; a closed popup still pushes modal pages to the app's (the app does so from a popup it has just closed).
                page.NavigationProxy.Inner = Application.Current.NavigationProxy;
            }
            return Task.CompletedTask;
        }
    }
}
