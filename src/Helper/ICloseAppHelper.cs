namespace Zalvaren.Dratalio.Mobile.App.Helper
{
    /// <summary>Closes the app; implemented by the platform.</summary>
    public interface ICloseAppHelper
    {
        void Exit();
    }
}
