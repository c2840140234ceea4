namespace Zalvaren.Dratalio.Mobile.App.Models
{
    /// <summary>
    /// Body of the POST calls that carry an object and the language code.
    /// </summary>
    public class mbPostData
    {
        public object PostObject { get; set; }
        public string LangCode { get; set; }
    }
}
