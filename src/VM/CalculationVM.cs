using System;
using System.Collections.ObjectModel;
using System.Linq;
using SELROZA.BendCalc.BendCalc.BL;
using SELROZA.BendCalc.Configuration;
using SELROZA.BendCalc.ErrorHandling;
using SELROZA.BendCalc.Extensions;
using SELROZA.BendCalc.Messengers;
using SELROZA.BendCalc.Models;
using SELROZA.BendCalc.SharedState;
using SELROZA.BendCalc.Translations;
using Xamarin.Forms;
using static SELROZA.BendCalc.Messengers.CalculationMessenger.CalcMessages;

namespace SELROZA.BendCalc.VM
{
    /// <summary>
    /// The share page's fields, and the hub of the calculation messages: a new calculation, the
    /// view the calculation is in (results are computed on entering them and the calculation is
    /// stored on leaving them for the front page), and the calculations stored on the device.
    /// SET_LOCK and APPRESULTSFRAMEBTNGRP_TAPPED are handled by AppResultsVM.
    /// </summary>
    public class CalculationVM : BaseVM
    {
        /// <summary>
        /// View ids sent with CALCULATION_VIEW_CHANGED.
        /// </summary>
        const int FrontPageViewId = 0;
        const int AppResultsViewId = 3;

        /// <summary>
        /// The calculation last opened from the store, with the two values the results page can
        /// change, so leaving it unchanged does not store it a second time.
        /// </summary>
        Calculation loadedCalculation;
        bool resultsShown;
        double loadedTargetBendingAngle;
        double loadedSliderFrictionIndex;

        public CalculationVM()
        {
            CalculationMessenger.Subscribe(this, CLEAR_CALCULATION, ClearCalculation);
            CalculationMessenger.Subscribe<int>(this, CALCULATION_VIEW_CHANGED, CalculationViewChanged);
            CalculationMessenger.Subscribe(this, GET_STORED_CALCULATIONS_FROM_DEVICE_STORE, GetStoredCalculations);
            CalculationMessenger.Subscribe<object>(this, LOAD_CALCULATION_FROM_DEVICE_STORE, LoadCalculation);
            CalculationMessenger.Subscribe<object>(this, DELETE_CALCULATION_FROM_DEVICE_STORE, DeleteCalculation);
            CalculationMessenger.Subscribe(this, SHARE_CALC_RESULTS, ShareCalculation);
            CalculationMessenger.Subscribe<bool>(this, CALCULATION_CLIENT_RESPONSE_RESULTS_SHARED, CalculationShared);
            CalculationMessenger.Subscribe<string>(this, CALCULATION_CLIENT_RESPONSE_ERROR, ShareFailed);
        }

        #region AppShareResults

        /// <summary>
        /// These read and write LocalState's plain fields, which raise nothing themselves; Refresh
        /// shows a change made there.
        /// </summary>
        public bool IsBusy
        {
            get => LocalState.Instance.IsBusy;
            set { LocalState.Instance.IsBusy = value; OnPropertyChanged(); }
        }

        public string ShareToEmail
        {
            get => LocalState.Instance.ShareToEmail;
            set { LocalState.Instance.ShareToEmail = value; OnPropertyChanged(); }
        }

        public bool AppShareResultsSwitchUseMyEmail_IsToggled
        {
            get => LocalState.Instance.UseMyEmailForSharing;
            set { LocalState.Instance.UseMyEmailForSharing = value; OnPropertyChanged(); }
        }

        public string AppShareResultsLblUseMyEmailDetail => LocalState.Instance.CurrentUser?.Email;

        public void Refresh() => OnPropertyChanged(null);

        /// <summary>
        /// Mails the current results to my address or the entered one.
        /// </summary>
        private async void ShareCalculation()
        {
            IsBusy = true;
            var user = LocalState.Instance.CurrentUser;
            string email = AppShareResultsSwitchUseMyEmail_IsToggled ? user.Email : ShareToEmail;
            if (!await Clients.CalculationClient.Instance.ShareCalculation(LocalState.Instance.CurrentCalculation, email, user.LongId))
                IsBusy = false;
        }

        private void CalculationShared(bool shared)
        {
            IsBusy = false;
            if (shared)
                Toaster.LongMessage(TranslatorBendCalc.Instance.Translate("CalculationWasShared"));
        }

        private void ShareFailed(string message)
        {
            IsBusy = false;
            ErrorHandling.SELROZAErrorHandling.ShowError(message);
        }

        #endregion AppShareResults

        #region Current calculation

        private void ClearCalculation()
        {
            LocalState.Instance.ClearCalculation();
        }

        /// <summary>
        /// The front page sends 0 before it clears the calculation, so the calculation left on the
        /// results page is still the current one here.
        /// </summary>
        private void CalculationViewChanged(int viewId)
        {
            Calculation calculation = LocalState.Instance.CurrentCalculation;
            // The first front page appears before any calculation exists.
            if (calculation == null)
                return;

            int previousViewId = calculation.CurrentViewID;
            calculation.CurrentViewID = viewId;

            // Step 2's Next and the results page both send 3; the results are computed once, on
            // entering. BendCalcLogic sends CALCULATION_RESULT_UPDATED or _CANNOTBECALCULATED.
            if (viewId == AppResultsViewId && previousViewId != AppResultsViewId)
            {
                resultsShown = true;
                BendCalcLogic.UpdateCalculationResults();
            }
            else if (viewId == FrontPageViewId && resultsShown)
            {
                // Back from the results through the steps still counts as leaving them.
                resultsShown = false;
                StoreCalculation(calculation);
            }
        }

        /// <summary>
        /// Stores the calculation with its time stamp and a name such as "6 mm S355MC, opening
        /// angle 90°". A stored calculation opened and left unchanged is not stored again.
        /// </summary>
        private async void StoreCalculation(Calculation calculation)
        {
            if (calculation == loadedCalculation
                && calculation.InputForBendCalculation.TargetBendingAngle == loadedTargetBendingAngle
                && calculation.SliderFrictionIndex == loadedSliderFrictionIndex)
                return;

            try
            {
                calculation.SaveTimeStamp = DateTime.Now;
                calculation.AppVersion = AppConfig.Instance.AppVersion;
                calculation.SaveName = calculation.InputForBendCalculation.MaterialThickness_t_Unitmm + " " + calculation.SteelThicknessUnitText
                                       + " " + calculation.PickerSteelTypeSelectedStringFormatted + ", "
                                       + TranslatorBendCalc.Instance.Translate("FrontPageSaveNameOpeningAngle") + " "
                                       + calculation.InputForBendCalculation.TargetBendingAngle + calculation.OpeningAngleUnitText;

                // The list in Application.Properties is rewritten before the first await, so the
                // front page's GET_STORED_CALCULATIONS_FROM_DEVICE_STORE that follows reads it.
                await DevicePropertyStorageExtension.StoreBendCalculationToDevice(calculation);

                Toaster.ShortMessage(TranslatorBendCalc.Instance.Translate("CalcuationSavedToasterMsg"));
            }
            catch (Exception ex)
            {
                ex.HandleException(true);
            }
        }

        #endregion Current calculation

        #region Stored calculations

        private static FrontPageVM FrontPageVM => (FrontPageVM)Application.Current.Resources["FrontPageVM"];

        private void GetStoredCalculations()
        {
            LocalState.Instance.StoredCalculations = new ObservableCollection<Calculation>(DevicePropertyStorageExtension.BendCalculationsFromDevice());
            FrontPageVM.Refresh();
        }

        /// <summary>
        /// The list item is the stored calculation itself. It opens on its results page without
        /// going through the steps; LoadingCalc keeps AppResultsVM locked while it loads.
        /// </summary>
        private async void LoadCalculation(object item)
        {
            // The list sends null when its selection is cleared.
            if (!(item is Calculation calculation))
                return;

            calculation.LoadingCalc = true;
            LocalState.Instance.CurrentCalculation = calculation;
            // Unit texts and increments follow the loaded calculation's unit system.
            DefaultValueHelper.Instance.NewCalculationInit();

            loadedCalculation = calculation;
            loadedTargetBendingAngle = calculation.InputForBendCalculation.TargetBendingAngle;
            loadedSliderFrictionIndex = calculation.SliderFrictionIndex;

            // No navigation message covers this, so the page is pushed here. Once it has appeared
            // the load is done, and the page is unlocked.
            await Application.Current.MainPage.Navigation.PushAsync(new Pages.AppResults());
            CalculationMessenger.Instance.Send(SET_LOCK, false);
        }

        private async void DeleteCalculation(object item)
        {
            if (!(item is Calculation calculation) || LocalState.Instance.StoredCalculations == null)
                return;

            try
            {
                LocalState.Instance.StoredCalculations.Remove(calculation);
                FrontPageVM.Refresh();
                await DevicePropertyStorageExtension.StoreBendCalculationsToDevice(LocalState.Instance.StoredCalculations.ToList());
            }
            catch (Exception ex)
            {
                ex.HandleException(true);
            }
        }

        #endregion Stored calculations
    }
}
