/*
 * Shows a translated bend-length info popup that scales in, fades its content to half opacity once
 * shown and back to full before leaving, and sends SET_LOCK false whenever it disappears.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Animations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SELROZA.BendCalc.AnalyticsAndLogs;
using SELROZA.BendCalc.Messengers;
using SELROZA.BendCalc.ErrorHandling;
using SELROZA.BendCalc.Translations;

namespace SELROZA.BendCalc.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoBendLength : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Looked up through the translator on every read, so nothing is cached.
        /// </summary>
        public string TopHeaderText { get { 
                return TranslatorBendCalc.Instance.Translate("InfoBendLengthTitle");
            } }

        public InfoBendLength()
        {
            try
            {
                InitializeComponent();

                // Runs after InitializeComponent so Title holds whatever the markup sets.
                AppcenterAnalyticEvents.Instance.TrackNavigationToPage(Title);
                Animation = new ScaleAnimation();
                // Taps outside the popup do not close it, and the background takes input instead
                // of passing it through.
                CloseWhenBackgroundIsClicked = false;
                BackgroundInputTransparent = false;
            }
            catch (Exception ex) { SELROZAErrorHandling.HandleException(ex, showFriendlyError: false, SELROZAErrorHandling.UserFriendlyErrorMessage.CommonError); }
        }

        protected override Task OnAppearingAnimationEndAsync()
        {
            return Content.FadeTo(0.5, 250, null);
        }

        protected override Task OnDisappearingAnimationBeginAsync()
        {
            return Content.FadeTo(1, 250, null);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Sent only after the base handler has run.
            CalculationMessenger.Instance.Send(CalculationMessenger.CalcMessages.SET_LOCK, false);
        }
    }
}
