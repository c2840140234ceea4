/*
 * An order ID with its product lines as mbFasterOrderDetail items.
 */
using System.Collections.Generic;

namespace Zalvaren.Dratalio.Mobile.App.Models
{
    public class mbFasterOrder
    {
        public int ID { get; set; }
        public List<mbFasterOrderDetail> ListOrderProduct { get; set; }
    }
}
