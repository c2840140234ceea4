using Xamarin.Forms;

namespace Zalvaren.Dratalio.Mobile.App.CustomElement
{
    /// <summary>
    /// Button that the platforms draw with their own renderer.
    /// </summary>
    public class CustomButton : Button
    {
    }
}
