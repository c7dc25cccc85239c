using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SELROZA.BendCalc.AzureFunctions;
using SELROZA.BendCalc.Classes;
using SELROZA.BendCalc.Classes.MenuBarMobile;
using SELROZA.BendCalc.CustomUIControlnterfaces;
using SELROZA.BendCalc.Messengers;
using SELROZA.BendCalc.MobileControls;
using SELROZA.BendCalc.CustomUIControls;
using SELROZA.BendCalc.MobileControls.GridHelpers;
using SELROZA.BendCalc.MobileUIControls.Ins_outControls;
using SELROZA.BendCalc.PopupViews;
using SELROZA.BendCalc.SizingConstants.Common;
using SELROZA.BendCalc.SizingConstants.Mobile;
using SELROZA.BendCalc.SystemStatus;
using SELROZA.BendCalc.Utils.Common;
using SELROZA.BendCalc.WebApiCalls.ApiExtract;
using SELROZA.BendCalc.Translations;
using SELROZA.BendCalc.ErrorHandling;
using SELROZA.BendCalc.AnalyticsAndLogs;

namespace SELROZA.BendCalc.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppResults : ContentPage
    {
        public string TopHeaderText => Translator.Instance.Translate("AppResultsPageTitle");

        public AppResults()
        {
            try
            {
                InitializeComponent();

                NavigationPage.SetHasNavigationBar(this, false);
                // Title is read after InitializeComponent, so it holds the title set in the XAML.
                AppcenterAnalyticEvents.Instance.TrackNavigationToPage(Title);

                Effects.Add(Effect.Resolve("SELROZA.SafeAreaPaddingEffect"));
            }
            catch (Exception ex)
            {
                SELROZAErrorHandling.HandleException(ex, false, SELROZAErrorHandling.UserFriendlyErrorMessage.CommonError);
            }

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Tells the calculation that the results view is active; 3 is the view id used for
            // this page.
            CalculationMessenger.Instance.Send(CalculationMessenger.CalcMessages.CALCULATION_VIEW_CHANGED, 3);

            // Unlocks the calculation each time the page appears, after the view change has been
            // sent.
            CalculationMessenger.Instance.Send(CalculationMessenger.CalcMessages.SET_LOCK, false);
        }        

        async void InfoFriction_Tapped(object sender, EventArgs e)
        {
            AppcenterAnalyticEvents.Instance.TrackTapControl((View)sender);

            await PopupNavigation.Instance.PushAsync(new InfoFriction(), false);
        }

        void OnFrictionSliderValueChanged(object sender, ValueChangedEventArgs e)
        {
            // Rounds the raw slider value to the nearest whole multiple of NumberConstants.ONE, so
            // a drag to 2.6 with a step of 1 becomes 3. Math.Round uses banker's rounding, so 2.5
            // becomes 2.
            var newStep = Math.Round(e.NewValue / NumberConstants.ONE);

            // Setting Value here raises ValueChanged again, but the second pass gets an already
            // rounded value and sets the same number, so the loop stops.
            AppResultsSliderFriction.Value = newStep * NumberConstants.ONE;
        }

        private void BtnGrp_Tapped(object sender, EventArgs eventArgs)
        {
            // Both button groups are disabled while the tap is being sent and enabled again
            // afterwards. Send runs synchronously here, so nothing is awaited in between.
            AppResultsBtnGrpResults.IsEnabled = false;
            AppResultsBtnGrpInput.IsEnabled = false;

            var tappedButtonGroup = (BtnGrpContentView)sender;

            CalculationMessenger.Instance.Send(CalculationMessenger.CalcMessages.APPRESULTSFRAMEBTNGRP_TAPPED, tappedButtonGroup.ElementTapId);

            AppResultsBtnGrpResults.IsEnabled = true;
            AppResultsBtnGrpInput.IsEnabled = true;
        }
    }
}
