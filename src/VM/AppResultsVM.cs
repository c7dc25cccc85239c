/*
 * View model for the bend results screen. Every value it shows is read through
 * LocalState.Instance.CurrentCalculation each time it is asked for, and formatted on the fly. The
 * constructor subscribes to CalculationMessenger: result-updated and cannot-be-calculated messages
 * re-announce the result properties so bindings re-read them, tap messages switch the selected
 * button group, and SET_LOCK decides whether the two-way setters accept writes. Its only state of
 * its own is bindingSetLock. A write to OpeningAngle stores the new target angle and asks
 * BendCalcLogic to recompute the results.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using SELROZA.BendCalc.Annotations;
using SELROZA.BendCalc.BendCalc.BL;
using SELROZA.BendCalc.BendCalc;
using SELROZA.BendCalc.SharedState;
using Xamarin.Forms;
using SELROZA.BendCalc.BendCalc.Data;
using SELROZA.BendCalc.Messengers;
using SELROZA.BendCalc.Models;
using Rg.Plugins.Popup.Services;
using SELROZA.BendCalc.Translations;
using static SELROZA.BendCalc.Messengers.CalculationMessenger.CalcMessages;

namespace SELROZA.BendCalc.VM
{
    public class AppResultsVM : INotifyPropertyChanged
    {
        public AppResultsVM()
        {
            // Both outcomes go to the same handler, so the view refreshes every result field
            // whether or not a result could be produced.
            CalculationMessenger.Subscribe(this, CalculationMessenger.CalcMessages.CALCULATION_RESULT_UPDATED, UpdateResultView);
            CalculationMessenger.Subscribe(this, CalculationMessenger.CalcMessages.CALCULATION_RESULT_CANNOTBECALCULATED, UpdateResultView);
           
            // The string payload is the id of the tapped element, which the handler compares
            // against three fixed ids.
            CalculationMessenger.Subscribe<string>(this, CalculationMessenger.CalcMessages.APPRESULTSFRAMEBTNGRP_TAPPED, AppResultsFrameBtnGrp_Tapped);
            CalculationMessenger.Subscribe<bool>(this, CalculationMessenger.CalcMessages.SET_LOCK, SetLock);
        }

        /// <summary>
        /// Starts true, so the OpeningAngle and AppResultsSliderFriction setters ignore every write
        /// until a SET_LOCK message with false arrives while no calculation is loading.
        /// </summary>
        bool bindingSetLock = true;
        private void SetLock(bool setLock)
        {
            // Non-short-circuit OR. The lock stays on while the calculation is still loading, even
            // if setLock is false. Example: LoadingCalc true and setLock false gives a locked
            // view. LoadingCalc must be read here before the next statement clears it, or the lock
            // would only follow setLock.
            bindingSetLock = CurrentCalculation.LoadingCalc | setLock;
            
            // To prevent that user can make changes when dialog is closing.
            LocalState.Instance.CurrentCalculation.LoadingCalc = false;
            // Makes the bound angle control re-read the stored target angle after the lock state
            // changes.
            OnPropertyChanged("OpeningAngle");
            
        }

        /// <summary>
        /// Notifications are raised by string name, so each name must match a property exactly. A
        /// new result property shown on screen needs its own entry here, or it keeps its old value
        /// after a recalculation.
        /// </summary>
        private void UpdateResultView()
        {
            OnPropertyChanged("BendForceNewtons");
            OnPropertyChanged("BendForceTons");
            OnPropertyChanged("BendForceTonsMeter");
            OnPropertyChanged("BendForceAccuracyDetails");

            OnPropertyChanged("OpeningAngleAtMaximalStroke");
            OnPropertyChanged("OpeningAngleAtMaximalStrokeAccuracyDetails");

            OnPropertyChanged("PunchDepth");
            OnPropertyChanged("PunchDepthAccuracyDetails");
            OnPropertyChanged("Springback");
            OnPropertyChanged("SpringbackAccuracyDetails");
            OnPropertyChanged("MinimumDieDepth");
            OnPropertyChanged("MinimumFlangeHeight");
            OnPropertyChanged("ResultCanBeCalculated");
            OnPropertyChanged("OpeningAngleValidation");

            OnPropertyChanged("TargetBendingAngle");

            OnPropertyChanged("AppResultsBtnGrpResults_IsSelected");
            OnPropertyChanged("AppResultsBtnGrpMore_IsSelected");
            OnPropertyChanged("AppResultsBtnGrpInput_IsSelected");
        }
        #region TwoWayBinding

        /// <summary>
        /// Both getter and setter go through the shared LocalState singleton. Replacing the
        /// calculation only announces "CurrentCalculation", not the properties derived from it.
        /// </summary>
        public Calculation CurrentCalculation
        {
            get => LocalState.Instance.CurrentCalculation;
            set
            {
                LocalState.Instance.CurrentCalculation = value;
                OnPropertyChanged();
            }
        }

        public string OpeningAngleUnitText => CurrentCalculation.OpeningAngleUnitText;

        /// <summary>
        /// Two-way bound to the target bending angle of the current input.
        /// </summary>
        public double OpeningAngle
        {
            get => CurrentCalculation.InputForBendCalculation.TargetBendingAngle;
            set
            {
                // While locked, writes coming from the control are dropped and the stored angle
                // stays unchanged.
                if (bindingSetLock)
                {
                    return;
                }

                if (CurrentCalculation.LoadingCalc)
                {
                    return;
                }

                // Exact equality check, so a binding echoing back the same value does not trigger
                // a needless recalculation.
                if (CurrentCalculation.InputForBendCalculation.TargetBendingAngle == value)
                {
                    return;
                }

                CurrentCalculation.InputForBendCalculation.TargetBendingAngle = value;

                // No name is passed, so CallerMemberName raises "OpeningAngle". The recalculation
                // runs after the stored value is updated, so it sees the new angle.
                OnPropertyChanged();
                BendCalcLogic.UpdateCalculationResults();
            }
        }

        public double OpeningAngleStepperIncrement => DefaultValueHelper.Instance.DefaultValues.Increment.OpeningAngle;

        #region Validation

        /// <summary>
        /// The slider bounds come from the error-level limits in ValidationHelper, so the control
        /// cannot reach a value outside the error range.
        /// </summary>
        public double OpeningAngleMaximumValue => ValidationHelper.OpeningAngleLimit(ValidationType.ErrorMax);
        public double OpeningAngleMinimumValue => ValidationHelper.OpeningAngleLimit(ValidationType.ErrorMin);

        public BendcalcValidation OpeningAngleValidation => ValidationHelper.IsValidTargetBendingAngle();

       
        /// <summary>
        /// The friction slider value is a double truncated to int to pick one of the three
        /// precomputed forces. Example: 1.7 becomes 1 and shows medium friction. Any index outside
        /// 0 to 2 falls back to low friction.
        /// </summary>
        public string BendForceNewtons
        {
            get
            {
                switch ((int)CurrentCalculation.SliderFrictionIndex)
                {
                    case 0:
                        return ConversionHelper.RoundDoubleValueForForceValues(CurrentCalculation.Result.MaximumForceNewtons_LowFriction, CurrentCalculation.MeasurementUnitType);                       
                    case 1:
                        return ConversionHelper.RoundDoubleValueForForceValues(CurrentCalculation.Result.MaximumForceNewtons_MediumFriction, CurrentCalculation.MeasurementUnitType);
                    case 2:
                        return ConversionHelper.RoundDoubleValueForForceValues(CurrentCalculation.Result.MaximumForceNewtons_HighFriction, CurrentCalculation.MeasurementUnitType);
                    default:
                        return ConversionHelper.RoundDoubleValueForForceValues(CurrentCalculation.Result.MaximumForceNewtons_LowFriction, CurrentCalculation.MeasurementUnitType);
                }
            }
        }

        /// <summary>
        /// Same friction selection as BendForceNewtons, applied to the load in tons.
        /// </summary>
        public string BendForceTons
        {
            get
            {
                switch ((int)CurrentCalculation.SliderFrictionIndex)
                {
                    case 0:
                        return ConversionHelper.RoundDoubleValueForForceValues(CurrentCalculation.Result.MaxLoad_LowFriction_UnitTon, CurrentCalculation.MeasurementUnitType); ;
                    case 1:
                        return ConversionHelper.RoundDoubleValueForForceValues(CurrentCalculation.Result.MaxLoad_MediumFriction_UnitTon, CurrentCalculation.MeasurementUnitType); ;
                    case 2:
                        return ConversionHelper.RoundDoubleValueForForceValues(CurrentCalculation.Result.MaxLoad_HighFriction_UnitTon, CurrentCalculation.MeasurementUnitType); ;
                    default:
                        return ConversionHelper.RoundDoubleValueForForceValues(CurrentCalculation.Result.MaxLoad_LowFriction_UnitTon, CurrentCalculation.MeasurementUnitType); ;
                }
            }
        }

        /// <summary>
        /// Same friction selection again, applied to the force per meter.
        /// </summary>
        public string BendForceTonsMeter
        {
            get
            {
                switch ((int)CurrentCalculation.SliderFrictionIndex)
                {
                    case 0:
                        return ConversionHelper.RoundDoubleValueForForceValues(CurrentCalculation.Result.MaximumForceNewtonsPerMeter_LowFriction, CurrentCalculation.MeasurementUnitType); ;
                    case 1:
                        return ConversionHelper.RoundDoubleValueForForceValues(CurrentCalculation.Result.MaximumForceNewtonsPerMeter_MediumFriction, CurrentCalculation.MeasurementUnitType); ;
                    case 2:
                        return ConversionHelper.RoundDoubleValueForForceValues(CurrentCalculation.Result.MaximumForceNewtonsPerMeter_HighFriction, CurrentCalculation.MeasurementUnitType); ;
                    default:
                        return ConversionHelper.RoundDoubleValueForForceValues(CurrentCalculation.Result.MaximumForceNewtonsPerMeter_LowFriction, CurrentCalculation.MeasurementUnitType); ;
                }
            }
        }

        /// <summary>
        /// These bounds match the three switch cases of the force properties, from 0 for low up to
        /// 2 for high friction.
        /// </summary>
        public int AppResultsSliderFrictionIndexMin => 0;
        public int AppResultsSliderFrictionIndexMax => 2;

        /// <summary>
        /// Changing friction only re-announces the three force strings. All friction variants are
        /// already stored in Result, so no recalculation is requested. Unlike OpeningAngle, there
        /// is no equality check, so every accepted write raises notifications.
        /// </summary>
        public double AppResultsSliderFriction
        {
            get { return CurrentCalculation.SliderFrictionIndex; }
            set
            {
                if (bindingSetLock)
                {
                    return;
                }

                if (CurrentCalculation.LoadingCalc)
                {
                    return;
                }

                CurrentCalculation.SliderFrictionIndex = value;
                OnPropertyChanged("AppResultsSliderFriction");

                OnPropertyChanged("BendForceTons");
                OnPropertyChanged("BendForceNewtons");
                OnPropertyChanged("BendForceTonsMeter");
            }
        }

        public string BendForceAccuracyDetails => TranslatorBendCalc.Instance.Translate("ResultsBendForceAccuracyDetails");

        public string OpeningAngleAtMaximalStroke => ConversionHelper.RoundDoubleValueForAngleValues(CurrentCalculation.Result.BendingTo_o2_Unitdegr, CurrentCalculation.MeasurementUnitType);
        
        /// <summary>
        /// The accuracy value uses plain ToString in the current culture, without the rounding
        /// ConversionHelper applies to the main value.
        /// </summary>
        public string OpeningAngleAtMaximalStrokeAccuracyDetails => "(± " + CurrentCalculation.Result.OpeningAngleAtMaximalStrokeAccuracy.ToString() + " " + TranslatorBendCalc.Instance.Translate("BendCalcUnit_Angle_degr") + ")";

        public string PunchDepth => ConversionHelper.RoundDoubleValueForDisplay(CurrentCalculation.Result.S2_at_StrokeStop_Unitmm, CurrentCalculation.MeasurementUnitType);

        /// <summary>
        /// Any unit type other than Metric is labelled in inches.
        /// </summary>
        public string PunchDepthAccuracyDetails
        {
            get
            {
                if (CurrentCalculation.MeasurementUnitType == Unit.Metric)
                    return "(± " + CurrentCalculation.Result.PunchDepthAccuracy.ToString() + " " + TranslatorBendCalc.Instance.Translate("BendCalcUnit_Metric_Millimeter_mm") + ")";

                return "(± " + CurrentCalculation.Result.PunchDepthAccuracy.ToString() + " " + TranslatorBendCalc.Instance.Translate("BendCalcUnit_Imperial_inch_in") + ")";
            }
        }

        public string Springback => ConversionHelper.RoundDoubleValueForAngleValues(CurrentCalculation.Result.SpringBack_SB_Unitdegr, CurrentCalculation.MeasurementUnitType);

        public string SpringbackAccuracyDetails => "(± " + CurrentCalculation.Result.SpringbackAccuracy.ToString() + " " + TranslatorBendCalc.Instance.Translate("BendCalcUnit_Angle_degr") + ")";

        public string MinimumDieDepth => ConversionHelper.RoundDoubleValueForDisplay(CurrentCalculation.Result.MinDieDepth_Unitmm, CurrentCalculation.MeasurementUnitType);
        public string MinimumFlangeHeight => ConversionHelper.RoundDoubleValueForDisplay(CurrentCalculation.Result.MinFlangeHeight_Flmin_Unitmm, CurrentCalculation.MeasurementUnitType);

        public string SteelGrade => CurrentCalculation.InputForBendCalculation.SteelGrade.SteelGradeTitle +" sheet";

        /// <summary>
        /// Only Transverse_T gets the transverse text; every other bend direction is shown as
        /// along.
        /// </summary>
        public string RollingDirection { get {
                if (CurrentCalculation.InputForBendCalculation.BendDirection == BendCalcBendDirection.Transverse_T)
                    return TranslatorBendCalc.Instance.Translate("ResultsBendDirectionTransverse");

                return TranslatorBendCalc.Instance.Translate("ResultsBendDirectionAlong");
            }
        }

        /// <summary>
        /// This and the following input properties show raw input values with plain ToString,
        /// without the unit conversion and rounding that the result properties get.
        /// </summary>
        public string PunchRadius => CurrentCalculation.InputForBendCalculation.PunchRadius_Rk_Unitmm.ToString();

        public string SteelLength => CurrentCalculation.InputForBendCalculation.LengthOfBend_B_Unitmm.ToString();

        public string SteelThickness => CurrentCalculation.InputForBendCalculation.MaterialThickness_t_Unitmm.ToString();
        public string TargetBendingAngle => CurrentCalculation.InputForBendCalculation.TargetBendingAngle.ToString();
       
        public string DieEntryRadius => CurrentCalculation.InputForBendCalculation.DieRadius_Rd_Unitmm.ToString();
        
        public string DieWidth => CurrentCalculation.InputForBendCalculation.DieWidth_W_Unitmm.ToString();

        public string DieAngle => CurrentCalculation.InputForBendCalculation.DieAngle.ToString();

        public bool ResultCanBeCalculated => CurrentCalculation.Result.ResultCanBeCalculated;

        /// <summary>
        /// Indexes 1, 2 and 3 select the results, more and input groups. All three are false while
        /// no result can be calculated, so no group appears selected then.
        /// </summary>
        public bool AppResultsBtnGrpResults_IsSelected => (CurrentCalculation.AppResultsBtnGrpSelectedIndex == 1 && CurrentCalculation.Result.ResultCanBeCalculated);
        public bool AppResultsBtnGrpMore_IsSelected => (CurrentCalculation.AppResultsBtnGrpSelectedIndex == 2 && CurrentCalculation.Result.ResultCanBeCalculated);
        public bool AppResultsBtnGrpInput_IsSelected => (CurrentCalculation.AppResultsBtnGrpSelectedIndex == 3 && CurrentCalculation.Result.ResultCanBeCalculated);
        
        /// <summary>
        /// An unrecognised id leaves the selected index unchanged, but all three selection flags
        /// are still re-announced.
        /// </summary>
        private void AppResultsFrameBtnGrp_Tapped(string elementTapId)
        {
            if (elementTapId == "AppResultsBtnGrpResults")
            {
                CurrentCalculation.AppResultsBtnGrpSelectedIndex = 1;
            }
            else if (elementTapId == "AppResultsBtnGrpMore")
            {
                CurrentCalculation.AppResultsBtnGrpSelectedIndex = 2;
            }
            else if (elementTapId == "AppResultsBtnGrpInput")
            {
                CurrentCalculation.AppResultsBtnGrpSelectedIndex = 3;
            }

            OnPropertyChanged("AppResultsBtnGrpResults_IsSelected");
            OnPropertyChanged("AppResultsBtnGrpMore_IsSelected");
            OnPropertyChanged("AppResultsBtnGrpInput_IsSelected");
        }

        /// <summary>
        /// Hidden only for the Ordinary die, and shown for every other die
        /// type.
        /// </summary>
        public bool AppResultsImgVDie_IsVisible => (CurrentCalculation.InputForBendCalculation.DieType != BendCalcDieType.Ordinary);
        #endregion Validation

        #endregion TwoWayBinding

        #region INotifyPropertyChanged Events
        
        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
        	PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion INotifyPropertyChanged Events
    }
}
