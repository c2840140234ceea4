namespace Zalvaren.Dratalio.Mobile.App.Enums
{
    /// <summary>
    /// The page a toolbar tab stands for. Pages send it so the toolbar highlights their tab.
    /// </summary>
    public enum Page
    {
        DashboardPage,
        ProductMenuPage,
        OpportunityPage,
        BasketCardPage,
        ProfilePage
    }
}
