/*
 * Favourite state of one firm, keyed by FirmaID.
 */
namespace Zalvaren.Dratalio.Mobile.App.Models
{
    public class mbFasterUserFavoriteFirm
    {
        public int FirmaID { get; set; }
        public bool IsFavorite { get; set; }
    }
}
