/*
 * Popup page for the opening-angle info, set up in the constructor and animated through the popup
 * framework's hooks. Its content fades to half opacity after the scale-in ends and back to full
 * before closing; on disappearing it sends SET_LOCK with false.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Animations;
using SELROZA.BendCalc.AnalyticsAndLogs;
using SELROZA.BendCalc.ErrorHandling;
using SELROZA.BendCalc.Messengers;
using SELROZA.BendCalc.Translations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static SELROZA.BendCalc.ErrorHandling.SELROZAErrorHandling;
using static SELROZA.BendCalc.Messengers.CalculationMessenger;

namespace SELROZA.BendCalc.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoOpeningAngle : PopupPage
    {
        /// <summary>
        /// Translated on every read, not cached.
        /// </summary>
        public string TopHeaderText { get => TranslatorBendCalc.Instance.Translate("InfoOpeningAngleTitle"); }
        public InfoOpeningAngle()
        {
            try
            {
                InitializeComponent();
                AppcenterAnalyticEvents.Instance.TrackNavigationToPage(Title);

                Animation = new ScaleAnimation();
                // Background taps neither close the popup nor pass through to the page beneath.
                CloseWhenBackgroundIsClicked = false;
                BackgroundInputTransparent = false;
            }
            catch (Exception ex)
            {
                // Failures, including from InitializeComponent, go to the shared handler instead
                // of leaving the constructor.
                HandleException(ex);
            }
        }

        protected override Task OnAppearingAnimationEndAsync()
        {
            return Content.FadeTo(0.5, 250);
        }

        protected override Task OnDisappearingAnimationBeginAsync()
        {
            return Content.FadeTo(1, 250);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Sent after the base call, on each disappearance.
            CalculationMessenger.Instance.Send(CalcMessages.SET_LOCK, false);
        }
    }
}
