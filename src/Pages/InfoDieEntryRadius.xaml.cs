/*
 * Shows a popup whose heading is a translated die entry radius title. The constructor loads the
 * XAML, logs the navigation, uses a scale animation and keeps background taps from closing the
 * popup or passing through it; setup errors go to the shared handler. When the popup closes, it
 * sends a SET_LOCK message with false.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Animations;
using System.Threading.Tasks;
using SELROZA.BendCalc.AnalyticsAndLogs;
using SELROZA.BendCalc.ErrorHandling;
using SELROZA.BendCalc.Messengers;
using SELROZA.BendCalc.Translations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELROZA.BendCalc.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class InfoDieEntryRadius : PopupPage
	{	
		public string TopHeaderText => TranslatorBendCalc.Instance.Translate("InfoDieEntryRadiusTitle");
        
        public InfoDieEntryRadius()
        {
            try
            {
                InitializeComponent();

                // Runs after InitializeComponent, so any Title set by the XAML is the one logged.
                AppcenterAnalyticEvents.Instance.TrackNavigationToPage(Title);

                Animation = new ScaleAnimation();
                CloseWhenBackgroundIsClicked = false;
                BackgroundInputTransparent = false;
            }
            catch (Exception ex)
            {
                SELROZAErrorHandling.HandleException(ex, false);
            }
        }
        protected override Task OnAppearingAnimationEndAsync()
        {
            // Once the opening animation ends, the content fades to half opacity over 250 ms.
            return Content.FadeTo(0.5, 250);
        }
        protected override Task OnDisappearingAnimationBeginAsync()
        {
            // Restores full opacity as the closing animation starts.
            return Content.FadeTo(1, 250);
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Sent on every disappearance, after the base handler has run.
            CalculationMessenger.Instance.Send(CalculationMessenger.CalcMessages.SET_LOCK, false);
        }
    }
}
