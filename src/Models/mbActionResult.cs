namespace Zalvaren.Dratalio.Mobile.App.Models
{
    /// <summary>
    /// Answer of every service call. result_OBJECT holds the payload as it came from JSON; callers
    /// read it back with JsonConvert.DeserializeObject<T>(result_OBJECT.ToString()).
    /// </summary>
    public class mbActionResult
    {
        public bool result_BOOL { get; set; }
        public int result_INT { get; set; }
        public string result_STR { get; set; }
        public object result_OBJECT { get; set; }
    }
}
