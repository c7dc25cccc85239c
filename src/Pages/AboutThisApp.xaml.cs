/*
 * Shows an about page: the constructor builds the XAML layout, hides the navigation bar, logs the
 * visit and applies a safe-area padding effect, sending any setup failure to the shared error
 * handler. Tapping the hyperlink logs the tap and opens a support page in the system browser.
 */
using SELROZA.BendCalc.AnalyticsAndLogs;
using SELROZA.BendCalc.ErrorHandling;
using SELROZA.BendCalc.Translations;

using System;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELROZA.BendCalc.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutThisApp : ContentPage
    {
        public string TopHeaderText => Translator.Instance.Translate("AboutThisAppPageTitle");

        public AboutThisApp()
        {
            try
            {
                InitializeComponent();

                NavigationPage.SetHasNavigationBar(this, false);
                // Title is read after InitializeComponent, so the logged name is whatever the XAML
                // assigned.
                AppcenterAnalyticEvents.Instance.TrackNavigationToPage(Title);

                Effects.Add(Effect.Resolve("SELROZA.SafeAreaPaddingEffect"));
            }

            catch (Exception ex)
            {
                SELROZAErrorHandling.HandleException(
                    ex,
                    true,
                    SELROZAErrorHandling.UserFriendlyErrorMessage.CommonError);
            }
        }

        private void AboutThisAppLblHyperlink1_Tapped(object sender, EventArgs e)
        {
            try
            {
                // If sender is not a View, the cast throws and the browser is never opened.
                AppcenterAnalyticEvents.Instance.TrackTapControl((View)sender);
                // The task is discarded, so the handler returns at once and failures after the
                // browser call starts never reach the empty catch.
                _ = Browser.OpenAsync(
                    new Uri("https://www.steelmaker.example/support/processing"),
                    BrowserLaunchMode.SystemPreferred);
            }

            catch (Exception)
            {
            }
        }
    }
}
