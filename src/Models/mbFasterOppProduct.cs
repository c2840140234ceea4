namespace Zalvaren.Dratalio.Mobile.App.Models
{
    public class mbFasterOppProduct
    {
    }
}
