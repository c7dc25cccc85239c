/*
 * Shows a popup with a title looked up by translation key, using a scale animation that a
 * background tap cannot dismiss. After it appears, its content fades to half opacity and fades
 * back before it leaves; on leaving, it sends a calculation message with SET_LOCK and false.
 */
using SELROZA.BendCalc.Translations;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SELROZA.BendCalc.AnalyticsAndLogs;
using SELROZA.BendCalc.ErrorHandling;
using SELROZA.BendCalc.Messengers;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Pages;
namespace SELROZA.BendCalc.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoBendDirection : PopupPage
    {
        /// <summary>
        /// Looked up again on every read, so the text follows the translator's current state.
        /// </summary>
        public string TopHeaderText { get => TranslatorBendCalc.Instance.Translate("InfoBendDirectionTitle"); }
        public InfoBendDirection()
        {
            try
            {
                InitializeComponent();
                AppcenterAnalyticEvents.Instance.TrackNavigationToPage(Title);//Analytics
                Animation = new ScaleAnimation();
                // With both settings false, background taps neither close the popup nor reach the
                // page beneath.
                CloseWhenBackgroundIsClicked = false;
                BackgroundInputTransparent = false;
            }
            catch (Exception ex)
            {
                // Any failure during construction is passed to the shared handler and not
                // rethrown.
                SELROZAErrorHandling.HandleException(ex, false, SELROZAErrorHandling.UserFriendlyErrorMessage.CommonError);
            }
        }
        protected override Task OnAppearingAnimationEndAsync()
        {
            return base.Content.FadeTo(0.5);
        }
        protected override Task OnDisappearingAnimationBeginAsync()
        {
            return base.Content.FadeTo(1);
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Sent after the base handler, however the popup was closed.
            CalculationMessenger.Instance.Send(CalculationMessenger.CalcMessages.SET_LOCK, false);
        }
    }
}
