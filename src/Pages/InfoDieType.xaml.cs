/*
 * Popup page whose title text comes from the translator. The constructor builds the XAML, logs the
 * navigation, and configures a scale animation that cannot be dismissed by tapping the background.
 * When the page closes, it sends a message that clears the calculation lock.
 */
using System;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Pages;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SELROZA.BendCalc.AnalyticsAndLogs;
using SELROZA.BendCalc.ErrorHandling;
using SELROZA.BendCalc.Messengers;
using SELROZA.BendCalc.Translations;
using static SELROZA.BendCalc.Messengers.CalculationMessenger;
using Xamarin.Essentials;

namespace SELROZA.BendCalc.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoDieType : PopupPage
    {
        /// <summary>
        /// Looked up through the translator on every read rather than cached.
        /// </summary>
        public string TopHeaderText { get => TranslatorBendCalc.Instance.Translate("InfoDieTypeTitle"); }   

        public InfoDieType()
        {
            try
            {
                InitializeComponent();
                // Runs after InitializeComponent, so a Title set in XAML is what gets tracked.
                AppcenterAnalyticEvents.Instance.TrackNavigationToPage(Title);
                
                this.Animation = new ScaleAnimation();
                // Background taps neither close the popup nor pass through to the page beneath.
                this.CloseWhenBackgroundIsClicked = false;
                this.BackgroundInputTransparent = false;
            }
            catch (Exception ex)
            {
                // Setup exceptions are handled here instead of propagating, so the popup may open
                // partly configured.
                SELROZAErrorHandling.HandleException(ex);
            }
        }

        protected override Task OnAppearingAnimationEndAsync()
        {
            // Content is dimmed to half opacity over 250 ms once the appearing animation finishes.
            return Content.FadeTo(0.5, 250);
        }

        protected override Task OnDisappearingAnimationBeginAsync()
        {
            return Content.FadeTo(1, 250);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Sent after base handling, on every close.
            CalculationMessenger.Instance.Send(CalcMessages.SET_LOCK, false);
        }
    }
}
