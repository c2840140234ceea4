namespace Zalvaren.Dratalio.Mobile.App.Models
{
    /// <summary>
    /// A firm's offered product (MbGetListProductForOpp) as OpportunityPage lists it and OpportunityDetailPage shows it.
    /// </summary>
    public class mbFasterOppProduct : mbFasterProduct
    {
    }
}
