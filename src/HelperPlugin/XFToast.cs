using Xamarin.Forms;

namespace Zalvaren.Dratalio.Mobile.App.HelperPlugin
{
    /// <summary>The platform side of a toast; each platform registers one in DependencyService.</summary>
    public interface IToastMessage
    {
        void LongAlert(string message);
        void ShortAlert(string message);
    }

    /// <summary>Shows a toast through the platform; works before MainPage is set.</summary>
    public static class XFToast
    {
        public static void LongMessage(string message)
        {
            DependencyService.Get<IToastMessage>()?.LongAlert(message);
        }

        public static void ShortMessage(string message)
        {
            DependencyService.Get<IToastMessage>()?.ShortAlert(message);
        }
    }
}
