namespace Zalvaren.Dratalio.Mobile.App.Enums
{
    /// <summary>
    /// The page a toolbar tab stands for. Pages send it so the toolbar highlights their tab.
    /// Dashboard and DashboardPage are one value: HomePage sends Dashboard and the toolbar tests
    /// DashboardPage.
    /// </summary>
    public enum Page
    {
        Dashboard,
        DashboardPage = Dashboard,
        ProductMenuPage,
        OpportunityPage,
        BasketCardPage,
        ProfilePage
    }
}
