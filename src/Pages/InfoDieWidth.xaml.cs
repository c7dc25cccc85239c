/*
 * Popup page with die-width information whose header comes from the translator. Building it loads
 * the XAML, reports the page title to App Center analytics, sets a scale animation and turns off
 * closing on a background tap. Fades on the content run in step with the popup's own animations.
 * Whenever the popup disappears, it sends a SET_LOCK message with false to calculation
 * subscribers.
 */
using Xamarin.Forms.Xaml;
using SELROZA.BendCalc.AnalyticsAndLogs;
using SELROZA.BendCalc.ErrorHandling;
using System.Threading.Tasks;
using SELROZA.BendCalc.Messengers;
using Rg.Plugins.Popup.Animations;
using Xamarin.Forms;

namespace SELROZA.BendCalc.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoDieWidth : Rg.Plugins.Popup.Pages.PopupPage
    {

        public string TopHeaderText
        {
            get
            {
                // The translation is looked up on every read, so nothing is cached.
                return Translations.TranslatorBendCalc.Instance.Translate("InfoDieWidthTitle");
            }
        }

        public InfoDieWidth()
        {
            try
            {
                InitializeComponent();

                //Report to analytics
                SELROZA.BendCalc.AnalyticsAndLogs.AppcenterAnalyticEvents.Instance.TrackNavigationToPage(Title);

                //ANIMATION:
                Animation = new ScaleAnimation();
                // Disable close when background is clicked
                CloseWhenBackgroundIsClicked = false;
                // Disable clicks to the background view
                BackgroundInputTransparent = false;
            }
            catch (System.Exception ex)
            {
                // Any setup failure is passed to the shared handler with the common error message.
                SELROZAErrorHandling.HandleException(ex, false, SELROZAErrorHandling.UserFriendlyErrorMessage.CommonError);
            }
        }

        protected override Task OnAppearingAnimationEndAsync()
        {
            // Once the appearing animation ends, the content dims to half opacity over 250 ms.
            return Content.FadeTo(0.5, 250);
        }

        protected override Task OnDisappearingAnimationBeginAsync()
        {
            // This restores full opacity before the closing animation starts.
            return Content.FadeTo(1, 250);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The message is sent after the base handling, on every disappearance.
            CalculationMessenger.Instance.Send<bool>(CalculationMessenger.CalcMessages.SET_LOCK, false);
        }
    }
}
