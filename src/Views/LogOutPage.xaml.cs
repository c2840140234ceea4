/*
 * Logs the user out when the page is constructed: it clears the in-memory basket, categories and
 * user, wipes the stored session and credential settings, then makes the login page the main page.
 */
using System;
using System.Collections.Generic;

using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.Models;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Application = Xamarin.Forms.Application;
using Xamarin.Forms.Xaml;

namespace Zalvaren.Dratalio.Mobile.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LogOutPage : ContentPage
    {
        public LogOutPage()
        {
            InitializeComponent();

            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);

            // Replaced with new empty instances rather than null.
            App.BasketFasterProduct = new List<mbFasterProductHelper>();
            App.ListCategory = new List<mbFasterProductCategory>();
            App.User = new mbFasterUser();

            Settings.DeviceName = "";
            Settings.IsAuthenticated = false;
            Settings.RememberMe = false;
            Settings.Token = "";
            // Set ten minutes in the past so any comparison with the current time finds the token
            // expired.
            Settings.TokenExpiresDate = DateTime.Now.AddMinutes(-10);
            Settings.UserName = "";
            Settings.UserPassword = "";

            // Runs last, after all state is cleared, so the login page starts with no leftover
            // session.
            Application.Current.MainPage = new ProfileLoginPage();
        }
    }
}
