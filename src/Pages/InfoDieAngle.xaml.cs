/*
 * Popup page that shows die-angle information under a translated header, opens with a scale
 * animation, and stays open when its background is tapped; on closing it sends SET_LOCK with false
 * through the calculation messenger.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Animations;
using Xamarin.Forms.Xaml;
using SELROZA.BendCalc.AnalyticsAndLogs;
using SELROZA.BendCalc.ErrorHandling;
using SELROZA.BendCalc.Messengers;
using Xamarin.Forms;

namespace SELROZA.BendCalc.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoDieAngle : PopupPage
    {
		/// <summary>
		/// Translated again on every read, using the fixed key.
		/// </summary>
		public string TopHeaderText { get { return Translations.TranslatorBendCalc.Instance.Translate("InfoDieAngleTitle"); } }

        public InfoDieAngle()
        {
            // Setup errors go to the shared handler with the common message, so construction does
            // not throw.
            try
            {
				InitializeComponent();
	            AppcenterAnalyticEvents.Instance.TrackNavigationToPage(Title);
                Animation = new ScaleAnimation();
                CloseWhenBackgroundIsClicked = false;
                BackgroundInputTransparent = false;
			}
            catch(Exception ex) { SELROZAErrorHandling.HandleException(ex, false, SELROZAErrorHandling.UserFriendlyErrorMessage.CommonError); }
            
        }

        protected override Task OnAppearingAnimationEndAsync()
        {
            // After appearing, content fades to half opacity over 250 ms.
            return Content.FadeTo(0.5, 250);
        }

        protected override Task OnDisappearingAnimationBeginAsync()
        {
            // Opacity returns to full before the closing animation starts.
            return Content.FadeTo(1, 250);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
			CalculationMessenger.Instance.Send(CalculationMessenger.CalcMessages.SET_LOCK, false);  
        }
    }
}
