/*
 * Shows the terms-and-conditions page with no navigation bar. Building it logs the visit and adds
 * safe-area padding, and tapping the privacy-policy link logs the tap and opens a translated
 * address in the browser.
 */
namespace SELROZA.BendCalc.Pages {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class ViewTermsAndConditions : global::Xamarin.Forms.ContentPage {
        public string TopHeaderText {
          get {
              // Translated again on every read, not cached.
              return SELROZA.BendCalc.Translations.Translator.Instance.Translate("ViewTermsAndConditionsPageTitle");
          }
        }
        public ViewTermsAndConditions() {
            this.InitializeComponent();
	        Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
			// Title is read after InitializeComponent, so any title the markup sets is the one
			// logged.
			SELROZA.BendCalc.AnalyticsAndLogs.AppcenterAnalyticEvents.Instance.TrackNavigationToPage(Title);
            Effects.Add(Xamarin.Forms.Effect.Resolve("SELROZA.SafeAreaPaddingEffect"));
        }

        void TermsAndConditionsLblPrivacyPolicyHyperlink1_Tapped(object sender, System.EventArgs e)
        {
            // Errors from tracking, the cast or a bad translated URI are swallowed. OpenAsync is
            // not awaited, so its failures escape this catch.
            try
            {
				SELROZA.BendCalc.AnalyticsAndLogs.AppcenterAnalyticEvents.Instance.TrackTapControl((Xamarin.Forms.View)sender);
				Xamarin.Essentials.Browser.OpenAsync(new System.Uri(SELROZA.BendCalc.Translations.Translator.Instance.Translate("TermsAndConditionsLblPrivacyPolicyHyperlink1NavigationURL")), Xamarin.Essentials.BrowserLaunchMode.SystemPreferred);
            }
            catch (System.Exception)
            {
            }
        }
    }
}
