// Stand-in for Rg.Plugins.Popup's Rg.Plugins.Popup.Extensions namespace: OpportunityQRPage and PaymentTypePage import it but call none of its INavigation extensions, so it holds no members.
namespace Rg.Plugins.Popup.Extensions
{
    internal static class NavigationExtensions
    {
    }
}
