namespace Zalvaren.Dratalio.Mobile.App.Models
{
    /// <summary>
    /// Delivery time slot; BitisZamaniDakika is the end of the slot in minutes after midnight, 0 for a slot without an end.
    /// </summary>
    public class mbSiparisTeslimat
    {
        public string TeslimatAciklama { get; set; }
        public int BitisZamaniDakika { get; set; }

        public override string ToString()
        {
            return TeslimatAciklama;
        }
    }
}
