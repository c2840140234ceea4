using System;
using System.Collections.Generic;

namespace Zalvaren.Dratalio.Mobile.App.Models
{
    /// <summary>
    /// Order header of the history, pending, cancelled and table order lists.
    /// </summary>
    public class mbOrder
    {
        public int SiparisId { get; set; }
        public string SiparisNo { get; set; }
        public DateTime SiparisTarihi { get; set; }
        public decimal SiparisToplamTutar { get; set; }
        public string FirmaAd { get; set; }
        public string OdemeTuru { get; set; }
        public bool SiparisIptalIstegi { get; set; }
        public List<mbOrderProducts> Urunler { get; set; }
    }
}
