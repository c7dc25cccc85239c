using Xamarin.Forms;

namespace SELROZA.BendCalc
{
    /// <summary>
    /// Asks the platform to draw the entry without its own border; the surrounding frame draws it.
    /// </summary>
    public class EntryBorderEffect : RoutingEffect
    {
        public EntryBorderEffect() : base("SELROZA.EntryBorderEffect")
        {
        }
    }
}
