using Xamarin.Forms;

namespace SELROZA.BendCalc.Pages
{
    public partial class AppResults : ContentPage
    {
        /// <summary>
        /// Sets the button group to two-thirds of screen width; screenHeight is not used here.
        /// </summary>
        private void AdjustBtnGrpWidth(double screenWidth, double screenHeight)
        {
            // Dividing by 1.5 gives two-thirds, e.g. 360 wide yields 240.
            AppResultsFrameBtnGrpResults.WidthRequest = screenWidth/1.5; //Widens the frame
            AppResultsFrameBtnGrpResults.HorizontalOptions = LayoutOptions.Center;
        }
    }
}
