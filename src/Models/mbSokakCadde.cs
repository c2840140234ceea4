/*
 * ID and name record; ToString returns SokakCadde, so pickers show the name.
 */
namespace Zalvaren.Dratalio.Mobile.App.Models
{
    public class mbSokakCadde
    {
        public int ID { get; set; }
        public string SokakCadde { get; set; }

        public override string ToString()
        {
            return SokakCadde;
        }
    }
}
