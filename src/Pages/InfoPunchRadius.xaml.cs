/*
 * Presents a popup page with a translated header, a scale animation and a background that neither
 * closes the popup when clicked nor lets touches pass through. On close it sends SET_LOCK with
 * false to the calculation messenger, and any exception during construction is handled with the
 * common error message.
 */
using SELROZA.BendCalc.AnalyticsAndLogs;
using SELROZA.BendCalc.ErrorHandling;
using SELROZA.BendCalc.Messengers;
using SELROZA.BendCalc.Translations;
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Animations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELROZA.BendCalc.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoPunchRadius : Rg.Plugins.Popup.Pages.PopupPage
    {
        public string TopHeaderText { get { return TranslatorBendCalc.Instance.Translate("InfoPunchRadiusTitle"); } }

        public InfoPunchRadius()
        {
            try
            {
                InitializeComponent();

                // Runs after InitializeComponent, so any Title set in the XAML is the one tracked.
                AppcenterAnalyticEvents.Instance.TrackNavigationToPage(Title);

                Animation = new ScaleAnimation();

                CloseWhenBackgroundIsClicked = false;
                BackgroundInputTransparent = false;
            }
            catch (Exception ex)
            {
                // The exception is handled rather than rethrown, so the page object is still
                // created.
                ex.HandleException(false, SELROZAErrorHandling.UserFriendlyErrorMessage.CommonError);
            }
        }

        protected override Task OnAppearingAnimationEndAsync()
        {
            // Once the appearing animation ends, the content fades to half opacity over 250 ms.
            return Content.FadeTo(0.5, 250);
        }

        protected override Task OnDisappearingAnimationBeginAsync()
        {
            // Restores full opacity before the disappearing animation starts.
            return Content.FadeTo(1, 250);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            CalculationMessenger.Instance.Send(CalculationMessenger.CalcMessages.SET_LOCK, false);
        }
    }
}
