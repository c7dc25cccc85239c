/*
 * A page where the user shares calculation results, optionally to a custom email address. The
 * constructor hides the custom-email section and switches on use-my-email, so the two start out in
 * agreement. The switch handler keeps them in agreement afterwards. Tapping share sends a share
 * message and then a navigation message through the messengers.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SELROZA.BendCalc.Messengers;
using SELROZA.BendCalc.Extensions;
using SELROZA.BendCalc.Validations;
using SELROZA.BendCalc.AnalyticsAndLogs;

namespace SELROZA.BendCalc.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppShareResults : ContentPage
    {
        /// <summary>
        /// Translated again on every read of the property.
        /// </summary>
        public string TopHeaderText => Translations.Translator.Instance.Translate("AppShareResultsTitle");
        public AppShareResults()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            AppShareResultsStackLayoutCustomEmail.IsVisible = false;
            AppShareResultsSwitchUseMyEmail.IsToggled = true;
            AppcenterAnalyticEvents.Instance.TrackNavigationToPage(Title);
            Effects.Add(Effect.Resolve("SELROZA.SafeAreaPaddingEffect"));
        }

        private void AppShareResultsBtnShare_OnClicked(object sender, EventArgs e)
        {
            // The button is disabled before any message is sent, so a second tap cannot send the
            // share request twice.
            AppShareResultsBtnShare.IsEnabled = false;//double taps prevention
            AppcenterAnalyticEvents.Instance.TrackTapControl((View)sender);
            CalculationMessenger.Instance.Send(CalculationMessenger.CalcMessages.SHARE_CALC_RESULTS); 
            NavigationMessenger.Instance.Send(NavigationMessenger.NavigationMessages.NAVIGATE_After_AppControlTemplateGoBack_Tapped);
        }

        void Switch_UseMyEmail(object sender, EventArgs e)
        {
            AppcenterAnalyticEvents.Instance.TrackTapControl((View)sender);
            // The custom-email section is shown only while the switch is off.
            if (AppShareResultsSwitchUseMyEmail.IsToggled)
            {
                AppShareResultsStackLayoutCustomEmail.IsVisible = false;
            }
            else
            {
                AppShareResultsStackLayoutCustomEmail.IsVisible = true;
            }
        }
    }
}
