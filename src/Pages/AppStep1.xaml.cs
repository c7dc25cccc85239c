/*
 * Code-behind for the page that reports itself as calculation view 1. It hides the navigation bar,
 * logs the visit, and shows a unit-settings notice when the storage extension asks for it. Moving
 * on is not done here: it sends NavigationMessenger messages so that another listener picks the
 * next page. Each tap or selection handler logs its control before acting, and a steel-type change
 * resets the stepper maxima from ValidationHelper limits.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SELROZA.BendCalc.Messengers;
using SELROZA.BendCalc.ErrorHandling;
using Rg.Plugins.Popup.Services;
using SELROZA.BendCalc.AnalyticsAndLogs;
using SELROZA.BendCalc.Extensions;
using SELROZA.BendCalc.BendCalc.BL;

namespace SELROZA.BendCalc.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppStep1 : ContentPage
    {
        public string TopHeaderText
        {
            get
            {
                // Translated on every read rather than cached.
                return Translations.Translator.Instance.Translate("AppStep1PageTitle");
            }
        }

        public AppStep1()
        {
            try
            {
                // Must run before the named controls, such as the notification stack, are used
                // below.
                InitializeComponent();

                NavigationPage.SetHasNavigationBar(this, false);
                // Runs after InitializeComponent, so any Title set in the XAML is the one that
                // gets logged.
                AppcenterAnalyticEvents.Instance.TrackNavigationToPage(Title);

                //Padding to avoid content being under phone top black area
                this.Effects.Add(Effect.Resolve("SELROZA.SafeAreaPaddingEffect"));

                if(DevicePropertyStorageExtension.ShowUnitNotification())
                {
                    AppStep1UnitNotificationStack.IsVisible = true;
                } 
            }
            catch (Exception ex)
            {
                // A setup failure goes to the shared handler with the common user-facing message
                // instead of leaving the constructor.
                SELROZAErrorHandling.HandleException(ex, true, SELROZAErrorHandling.UserFriendlyErrorMessage.CommonError);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Sent on every appearance, including a return from later pages, so listeners treat
            // view 1 as current.
            CalculationMessenger.Instance.Send(CalculationMessenger.CalcMessages.CALCULATION_VIEW_CHANGED, 1);

            //when next button is clicked calculation is done so no more changes are allowed
            CalculationMessenger.Instance.Send(CalculationMessenger.CalcMessages.SET_LOCK, false);
        }

        void AppStep1BtnNext_Clicked(object sender, EventArgs e)
        {
            AppcenterAnalyticEvents.Instance.TrackTapControl((View)sender);

            // View 2 is announced before navigation is requested, so listeners see the new view
            // number first.
            CalculationMessenger.Instance.Send(CalculationMessenger.CalcMessages.CALCULATION_VIEW_CHANGED, 2);

            NavigationMessenger.Instance.Send(NavigationMessenger.NavigationMessages.NAVIGATE_After_AppStep1BtnNext_Clicked);
        }

        void AppStep1LblUnitSettingNotification_Tapped(object sender, EventArgs e)
        {
            AppcenterAnalyticEvents.Instance.TrackTapControl((View)sender);

            // Clears the notice both through the storage extension that the constructor checks and
            // on the current screen.
            DevicePropertyStorageExtension.HideUnitNotification();
            AppStep1UnitNotificationStack.IsVisible = false;

            NavigationMessenger.Instance.Send(NavigationMessenger.NavigationMessages.NAVIGATE_After_AppStep1LblUnitSettingNotification_Tapped);
        }

        /// <summary>
        /// Same dismissal as the label tap, but it sends no navigation message.
        /// </summary>
        void AppStep1ImgCloseUnitSettingNotification_Tapped(object sender, EventArgs e)
        {
            AppcenterAnalyticEvents.Instance.TrackTapControl((View)sender);

            DevicePropertyStorageExtension.HideUnitNotification();
            AppStep1UnitNotificationStack.IsVisible = false;
        }

        void AppStep1PickerSteelType_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            AppcenterAnalyticEvents.Instance.TrackTapControl((View)sender);

            // Both stepper maxima are refreshed from the error-level limits on every steel-type
            // change, and the helper gets no type argument here.
            AppStep1SteelThickness.MaximumStepperValue = ValidationHelper.SteelThicknessLimit(ValidationType.ErrorMax);
            AppStep1BendLength.MaximumStepperValue = ValidationHelper.BendLengthLimit(ValidationType.ErrorMax);
        }

        void AppStep1PickerSteelBrand_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // Only logs the tap, and a brand change adjusts no limits here.
            AppcenterAnalyticEvents.Instance.TrackTapControl((View)sender);
        }

        async void InfoBendDirection_Tapped(object sender, EventArgs e)
        {
            AppcenterAnalyticEvents.Instance.TrackTapControl((View)sender);

            // The second argument, false, pushes the info popup without animation.
            await PopupNavigation.Instance.PushAsync(new InfoBendDirection(), false);
        }
    }
}
