/*
 * Keeps the app's values between runs in the Plugin.Settings store, looked up again through
 * CrossSettings.Current on every access rather than cached. Each key is the property's own name
 * through nameof, so renaming a property strands the old stored value and the getter falls back to
 * its default. Token and Server feed the headers and address of the payment calls, and the phone
 * example sets IsBeta before the app is created.
 */
using System;
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace Zalvaren.Dratalio.Mobile.App.Helper
{
    /// <summary>
    /// Settings kept on the device between runs. Each property reads and writes its own key; an
    /// unset key gives the default written here.
    /// </summary>
    public static class Settings
    {
        private static ISettings AppSettings
        {
            get
            {
                return CrossSettings.Current;
            }
        }

        public static string Token
        {
            // With no stored token this returns an empty string, which the payment client still
            // sends as its Bearer value.
            get { return AppSettings.GetValueOrDefault(nameof(Token), string.Empty); }
            set { AppSettings.AddOrUpdateValue(nameof(Token), value); }
        }

        /// <summary>
        /// Any past value means logged out.
        /// </summary>
        public static DateTime TokenExpiresDate
        {
            // The default DateTime.MinValue lies in the past, so a device that never stored an
            // expiry reads as logged out.
            get { return AppSettings.GetValueOrDefault(nameof(TokenExpiresDate), DateTime.MinValue); }
            set { AppSettings.AddOrUpdateValue(nameof(TokenExpiresDate), value); }
        }

        public static bool IsAuthenticated
        {
            // This flag is stored apart from Token and TokenExpiresDate; nothing here keeps the
            // three consistent.
            get { return AppSettings.GetValueOrDefault(nameof(IsAuthenticated), false); }
            set { AppSettings.AddOrUpdateValue(nameof(IsAuthenticated), value); }
        }

        public static string UserName
        {
            get { return AppSettings.GetValueOrDefault(nameof(UserName), string.Empty); }
            set { AppSettings.AddOrUpdateValue(nameof(UserName), value); }
        }

        public static string UserPassword
        {
            get { return AppSettings.GetValueOrDefault(nameof(UserPassword), string.Empty); }
            set { AppSettings.AddOrUpdateValue(nameof(UserPassword), value); }
        }

        public static bool RememberMe
        {
            get { return AppSettings.GetValueOrDefault(nameof(RememberMe), false); }
            set { AppSettings.AddOrUpdateValue(nameof(RememberMe), value); }
        }

        /// <summary>
        /// DilKodu of the chosen language (a culture name); empty until the user picks one.
        /// </summary>
        public static string LanguageCode
        {
            get { return AppSettings.GetValueOrDefault(nameof(LanguageCode), string.Empty); }
            set { AppSettings.AddOrUpdateValue(nameof(LanguageCode), value); }
        }

        public static string Server
        {
            // The payment client appends its API path straight to this value, so a stored server
            // must end with a slash.
            get { return AppSettings.GetValueOrDefault(nameof(Server), string.Empty); }
            set { AppSettings.AddOrUpdateValue(nameof(Server), value); }
        }

        /// <summary>
        /// True selects the demo backend, false the live one.
        /// </summary>
        public static bool IsBeta
        {
            // Read when the backend is chosen; the phone example writes true here before creating
            // App.
            get { return AppSettings.GetValueOrDefault(nameof(IsBeta), false); }
            set { AppSettings.AddOrUpdateValue(nameof(IsBeta), value); }
        }

        public static DateTime ForgetPasswordControlDate
        {
            get { return AppSettings.GetValueOrDefault(nameof(ForgetPasswordControlDate), DateTime.MinValue); }
            set { AppSettings.AddOrUpdateValue(nameof(ForgetPasswordControlDate), value); }
        }

        /// <summary>
        /// Password reminders left for today.
        /// </summary>
        public static int ForgetPasswordControlCount
        {
            // The default of 3 holds only until the key is first written; a stored 0 persists and
            // this property never resets it.
            get { return AppSettings.GetValueOrDefault(nameof(ForgetPasswordControlCount), 3); }
            set { AppSettings.AddOrUpdateValue(nameof(ForgetPasswordControlCount), value); }
        }

        public static double LastLatitude
        {
            // Latitude and longitude both default to 0, so an unset position cannot be told apart
            // from a stored zero.
            get { return AppSettings.GetValueOrDefault(nameof(LastLatitude), 0d); }
            set { AppSettings.AddOrUpdateValue(nameof(LastLatitude), value); }
        }

        public static double LastLongitude
        {
            get { return AppSettings.GetValueOrDefault(nameof(LastLongitude), 0d); }
            set { AppSettings.AddOrUpdateValue(nameof(LastLongitude), value); }
        }

        public static string DeviceName
        {
            get { return AppSettings.GetValueOrDefault(nameof(DeviceName), string.Empty); }
            set { AppSettings.AddOrUpdateValue(nameof(DeviceName), value); }
        }
    }
}
