/*
 * Terms-and-conditions page whose constructor hides the navigation bar, logs the visit and adds a
 * safe-area padding effect. Continue does nothing until the agreement checkbox is checked; it then
 * publishes the approval and asks for navigation, in that order. The privacy link opens a
 * translated address in the system browser.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using SELROZA.BendCalc.Extensions;
using SELROZA.BendCalc.Messengers;
using SELROZA.BendCalc.AnalyticsAndLogs;

using Xamarin.Essentials;

namespace SELROZA.BendCalc.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermsAndConditions : ContentPage
    {
        #region Constructors
        public TermsAndConditions()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            AppcenterAnalyticEvents.Instance.TrackNavigationToPage(this.Title);

            // Effect.Resolve looks the effect up by its registered group and name.
            Effects.Add(Effect.Resolve("SELROZA.SafeAreaPaddingEffect"));
        }
        #endregion       

        #region Methods - Event-Handling (work in some way)
        private void TermsAndConditionsBtnContinue_Clicked(object sender, EventArgs e)
        {
            AppcenterAnalyticEvents.Instance.TrackTapControl((View)sender);

            //Only continue when the user has approved the requirement of 'Agree to the T&C'..            
            if (TermsAndConditionsCheckBoxAgreeToTermsAndConditions.IsChecked)
            {
                //Notify that the user has 'Agreed'
                Tuple<bool, bool> userMessengerValues = Tuple.Create(false, TermsAndConditionsCheckBoxAgreeToTermsAndConditions.IsChecked);
                UserMessenger.Instance.Send(UserMessenger.UserMessages.USER_APPROVED_TERMS_AND_CONDITIONS_AND_MARKETING, userMessengerValues);

                //Now navigation can continue
                NavigationMessenger.Instance.Send(NavigationMessenger.NavigationMessages.NAVIGATE_After_TermsAndConditionsBtnContinue_Clicked);
            }
        }

        private void TermsAndConditionsLblPrivacyPolicyHyperlink1_Tapped(object sender, EventArgs e)
        {
            try
            {
                AppcenterAnalyticEvents.Instance.TrackTapControl((View)sender);
                // If the translated text is not a valid absolute URI, the Uri constructor throws,
                // and the catch below turns the tap into a no-op.
                Browser.OpenAsync(new Uri(Translations.Translator.Instance.Translate("TermsAndConditionsLblPrivacyPolicyHyperlink1NavigationURL")), BrowserLaunchMode.SystemPreferred);
            }
            catch (System.Exception)
            {
                //Ignore if something goes wrong - can be due to reasons that aren't related that will affect anything else ..
            }
        }
        #endregion
    }
}
