/*
 * Shows a page where the user must accept updated terms and conditions before continuing. Tapping
 * continue does anything beyond analytics only when the agreement checkbox is checked. It then
 * sends an approval message followed by a navigation message. A link tap opens a translated
 * privacy policy address in the browser.
 */
using SELROZA.BendCalc.AnalyticsAndLogs;
using SELROZA.BendCalc.Messengers;
using SELROZA.BendCalc.Translations;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using System;

namespace SELROZA.BendCalc.Pages
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdatedTermsAndConditions : ContentPage
    {
        public UpdatedTermsAndConditions ()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Runs after InitializeComponent, so any Title set in the XAML is the one tracked.
            AppcenterAnalyticEvents.Instance.TrackNavigationToPage(Title);

            Effects.Add(Effect.Resolve("SELROZA.SafeAreaPaddingEffect"));
        }

        private void TermsAndConditionsBtnContinue_Clicked(object sender, EventArgs e)
        {
            AppcenterAnalyticEvents.Instance.TrackTapControl((View)sender);

            // An unchecked box leaves the tap recorded but otherwise ignored.
            if (TermsAndConditionsCheckBoxAgreeToTermsAndConditions.IsChecked)
            {
                UserMessenger.Instance.Send(UserMessenger.UserMessages.USER_APPROVED_UPDATED_TERMS_AND_CONDITIONS);

                NavigationMessenger.Instance.Send(NavigationMessenger.NavigationMessages.NAVIGATE_After_TermsAndConditionsBtnContinue_Clicked);
            }
        }

        private void TermsAndConditionsLblPrivacyPolicyHyperlink1_Tapped(object sender, EventArgs e)
        {
            try
            {
                AppcenterAnalyticEvents.Instance.TrackTapControl((View)sender);
                // OpenAsync is not awaited, so only synchronous failures, such as a malformed Uri
                // from the translation, reach the empty catch.
                Browser.OpenAsync(new Uri(Translator.Instance.Translate("TermsAndConditionsLblPrivacyPolicyHyperlink1NavigationURL")));
            }
            catch (Exception) { }
        }
    }
}
