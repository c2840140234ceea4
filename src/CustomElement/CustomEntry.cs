using Xamarin.Forms;

namespace Zalvaren.Dratalio.Mobile.App.CustomElement
{
    /// <summary>
    /// Entry that the platforms draw with their own renderer.
    /// </summary>
    public class CustomEntry : Entry
    {
    }
}
