using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SELROZA.BendCalc.Messengers;
using SELROZA.BendCalc.AnalyticsAndLogs;

namespace SELROZA.BendCalc.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmailAddressVerified : ContentPage
    {
        public EmailAddressVerified()
        {
            // InitializeComponent must run first: it sets Title from the XAML, which the page-view
            // tracking below reads.
            InitializeComponent();
            //Hide the navigation bar.
            NavigationPage.SetHasNavigationBar(this, false);
            //Track the flow for page.
            AppcenterAnalyticEvents.Instance.TrackNavigationToPage(Title);

            //The safe area padding effect is added in code rather than in xaml.
            this.Effects.Add(Effect.Resolve("SELROZA.SafeAreaPaddingEffect"));
        }

        private void EmailAddressVerifiedBtnContinue_Clicked(object sender, EventArgs e)
        {
            // The cast assumes the handler is only wired to View controls, as in the XAML.
            AppcenterAnalyticEvents.Instance.TrackTapControl((View)sender);
            // Navigation is left to the messenger's subscriber, so this page holds no reference to
            // the next page.
            NavigationMessenger.Instance.Send(NavigationMessenger.NavigationMessages.NAVIGATE_After_EmailAddressVerifiedBtnContinue_Clicked);
        }
    }
}
