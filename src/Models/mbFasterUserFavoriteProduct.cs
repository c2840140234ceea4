/*
 * Favourite state of one product; the favourite toggle matches entries on the FirmaID and UrunID
 * pair.
 */
namespace Zalvaren.Dratalio.Mobile.App.Models
{
    public class mbFasterUserFavoriteProduct
    {
        public int FirmaID { get; set; }
        public int UrunID { get; set; }
        public bool IsFavorite { get; set; }
    }
}
