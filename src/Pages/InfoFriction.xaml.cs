/*
 * Shows translated friction information in a popup that can't be dismissed by tapping the
 * background. The constructor builds the XAML, logs the navigation and sets the scale animation;
 * the content fades to half opacity after the popup appears and back to full before it closes;
 * leaving sends SET_LOCK false through the calculation messenger.
 */
using SELROZA.BendCalc.AnalyticsAndLogs;
using SELROZA.BendCalc.Messengers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SELROZA.BendCalc.Translations;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Animations;
using SELROZA.BendCalc.ErrorHandling;

namespace SELROZA.BendCalc.Pages
{ 
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoFriction : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Looked up from the translator on every read, so it follows the current language.
        /// </summary>
        public string TopHeaderText => TranslatorBendCalc.Instance.Translate("InfoFrictionTitle");
  
        public InfoFriction()
        {
            try
            {
                InitializeComponent();
                // Title is read after InitializeComponent, so a title set in XAML is what gets
                // tracked.
                AppcenterAnalyticEvents.Instance.TrackNavigationToPage(Title);

                Animation = new ScaleAnimation();
                CloseWhenBackgroundIsClicked = false;
                // Taps neither close the popup nor pass through to the page beneath.
                BackgroundInputTransparent = false;
            }
            catch (System.Exception ex)
            {
                // Errors are reported instead of thrown, so construction still completes.
                SELROZAErrorHandling.HandleException(ex, false, SELROZAErrorHandling.UserFriendlyErrorMessage.CommonError);
            }
        }

        protected override Task OnAppearingAnimationEndAsync()
        {
            const double fadeOpacity = 0.5;
            const uint fadeLength = 250;
            // Dims the content to 0.5 opacity over 250 ms once the appearing animation ends.
            return Content.FadeTo(fadeOpacity, fadeLength);
        }

        protected override Task OnDisappearingAnimationBeginAsync()
        {
            const double fadeOpacity = 1.0;
            const uint fadeLength = 250;
            // Restores full opacity before the closing animation starts.
            return Content.FadeTo(fadeOpacity, fadeLength);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Runs after the base handling each time the popup leaves the screen.
            CalculationMessenger.Instance.Send<bool>(CalculationMessenger.CalcMessages.SET_LOCK, false);
        }
    }
}
