/*
 * A firm's ID together with a list of its product names.
 */
using System.Collections.Generic;

namespace Zalvaren.Dratalio.Mobile.App.Models
{
    public class mbFirmProductName
    {
        public int FirmaID { get; set; }
        public List<string> ListProductName { get; set; }
    }
}
