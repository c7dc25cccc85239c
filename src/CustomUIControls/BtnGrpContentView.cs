/*
 * A ContentView that carries a settable string tap identifier, ElementTapId.
 */
using Xamarin.Forms;

namespace SELROZA.BendCalc.CustomUIControls
{

    public class BtnGrpContentView : ContentView
    {
        public string ElementTapId { get; set; }
    }
}
