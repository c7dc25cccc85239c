/*
 * Code-behind for a Xamarin.Forms page that takes part in a step-by-step calculation flow and
 * coordinates with it only through messenger singletons. On appearing, it announces view 2 and
 * clears the lock. The next button announces view 3 and then asks the navigation messenger to move
 * on. Taps are logged to analytics, and the info tap opens a popup.
 */
using System;
using SELROZA.BendCalc.AnalyticsAndLogs;
using SELROZA.BendCalc.ErrorHandling;
using SELROZA.BendCalc.Messengers;
using SELROZA.BendCalc.Translations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;

namespace SELROZA.BendCalc.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppStep2 : ContentPage
    {
        /// <summary>
        /// Read through the translator on every access, so the text follows the current language.
        /// </summary>
        public string TopHeaderText { get { return Translator.Instance.Translate("AppStep2PageTitle"); } }

        #region Constructors

        public AppStep2()
        {
            // Construction failures are handed to the error handler with a user message instead of
            // being thrown, so the page may be left partly set up.
            try
            {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                AppcenterAnalyticEvents.Instance.TrackNavigationToPage(Title);
                Effects.Add(Effect.Resolve("SELROZA.SafeAreaPaddingEffect"));
            }
            catch (Exception e)
            {
                SELROZAErrorHandling.HandleException(e, true, showUserFriendlyMessage: true);
            }
        }

        #endregion


        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, including a return from a later step, so view 2 and the
            // unlocked state are announced again each time.
            CalculationMessenger.Instance.Send(CalculationMessenger.CalcMessages.CALCULATION_VIEW_CHANGED, 2);
            CalculationMessenger.Instance.Send(CalculationMessenger.CalcMessages.SET_LOCK, false);
        }

        private void AppStep2BtnNext_Clicked(object sender, EventArgs e)
        {
            AppcenterAnalyticEvents.Instance.TrackTapControl((View) sender);
            // The view-3 notice is sent before the navigation request.
            CalculationMessenger.Instance.Send(CalculationMessenger.CalcMessages.CALCULATION_VIEW_CHANGED, 3);
            NavigationMessenger.Instance.Send(NavigationMessenger.NavigationMessages.NAVIGATE_After_AppStep2BtnNext_Clicked);
        }

        private void AppStep2PickerDieType_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the tap is logged; the selected value is not read here.
            AppcenterAnalyticEvents.Instance.TrackTapControl((View) sender);
        }

        private async void InfoDieType_Tapped(object sender, EventArgs e)
        {
            AppcenterAnalyticEvents.Instance.TrackTapControl((View) sender);
            // The false argument shows the popup without animation.
            await PopupNavigation.Instance.PushAsync(new InfoDieType(), false);
        }
    }
}
