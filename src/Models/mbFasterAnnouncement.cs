/*
 * Announcement item passed as the tap parameter to the announcement commands of HomePageViewModel
 * and OpportunityQRViewModel.
 */
using System;

namespace Zalvaren.Dratalio.Mobile.App.Models
{
    public class mbFasterAnnouncement
    {
        public string Baslik { get; set; }
        public string Duyuru { get; set; }
        public string StrDuyuruMessageShort { get; set; }
        public string DuyuruResmiPath { get; set; }
        public DateTime BaslangicTarih { get; set; }
    }
}
