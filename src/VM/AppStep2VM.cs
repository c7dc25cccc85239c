using System.Collections.Generic;
using SELROZA.BendCalc.BendCalc.BL;
using SELROZA.BendCalc.BendCalc.Data;
using SELROZA.BendCalc.Models;
using SELROZA.BendCalc.SharedState;

namespace SELROZA.BendCalc.VM
{
    /// <summary>
    /// Step 2 of a calculation: die type and tooling. The recommended tooling was already written
    /// into the input by step 1 (DefaultValueHelper), so the fields start from it. Values are kept
    /// in the calculation's own unit system; BendCalcLogic converts a copy for the calculation.
    /// </summary>
    public class AppStep2VM : BaseVM
    {
        Calculation CurrentCalculation => LocalState.Instance.CurrentCalculation;
        UserInputValues Input => CurrentCalculation.InputForBendCalculation;
        Unit MeasurementUnit => CurrentCalculation.MeasurementUnitType;

        string ShowLength(double value) => AppStep1VM.ShowInput(value, ConversionHelper.RoundDoubleValueForDisplay(value, MeasurementUnit));

        #region Die type

        /// <summary>
        /// BendCalcDieType in enum order, so the picker index converts straight to the die type.
        /// </summary>
        public List<string> AppStep2PickerDieTypeItemsSource => DropdownHelper.DieEnumListToStringList();

        public int AppStep2PickerDieTypeSelectedIndex
        {
            get => CurrentCalculation.PickerDieTypeSelectedIndex;
            set
            {
                // -1 is the picker clearing itself, not a choice.
                if (value < 0 || value == CurrentCalculation.PickerDieTypeSelectedIndex)
                    return;

                CurrentCalculation.PickerDieTypeSelectedIndex = value;
                Input.DieType = DropdownHelper.DieIndexToEnum(value);

                OnPropertyChanged();
                OnPropertyChanged(nameof(DieAngle_IsVisible));
                OnPropertyChanged(nameof(DieDepth_IsVisible));
            }
        }

        /// <summary>
        /// Only Trumpf and WILA dies have a die angle (BendCalcCalculation widens their die by it).
        /// Nothing shows before a die type is chosen.
        /// </summary>
        public bool DieAngle_IsVisible => CurrentCalculation.PickerDieTypeSelectedIndex >= 0 && Input.DieType != BendCalcDieType.Ordinary;

        /// <summary>
        /// Only the Ordinary die is checked against its depth (ValidationHelper.IsValidTargetBendingAngle).
        /// </summary>
        public bool DieDepth_IsVisible => CurrentCalculation.PickerDieTypeSelectedIndex >= 0 && Input.DieType == BendCalcDieType.Ordinary;

        #endregion Die type

        #region Punch radius

        public string PunchRadius
        {
            get => ShowLength(Input.PunchRadius_Rk_Unitmm);
            set
            {
                if (!AppStep1VM.ReadChangedValue(value, Input.PunchRadius_Rk_Unitmm, out double punchRadius))
                    return;

                Input.PunchRadius_Rk_Unitmm = punchRadius;
                OnPropertyChanged();
                OnToolingChanged();
            }
        }

        public double PunchRadiusMaximumValue => ValidationHelper.PunchRadiusLimit(ValidationType.ErrorMax);
        public double PunchRadiusMinimumValue => ValidationHelper.PunchRadiusLimit(ValidationType.ErrorMin);
        public double PunchRadiusStepperIncrement => DefaultValueHelper.Instance.DefaultValues.Increment.PunchRadius;
        public string PunchRadiusUnitText => CurrentCalculation.PunchRadiusUnitText;

        #endregion Punch radius

        #region Die width

        public string DieWidth
        {
            get => ShowLength(Input.DieWidth_W_Unitmm);
            set
            {
                if (!AppStep1VM.ReadChangedValue(value, Input.DieWidth_W_Unitmm, out double dieWidth))
                    return;

                Input.DieWidth_W_Unitmm = dieWidth;
                OnPropertyChanged();
                OnToolingChanged();
            }
        }

        public double DieWidthMaximumValue => ValidationHelper.DieWidthLimit(ValidationType.ErrorMax);
        public double DieWidthMinimumValue => ValidationHelper.DieWidthLimit(ValidationType.ErrorMin);
        public double DieWidthStepperIncrement => DefaultValueHelper.Instance.DefaultValues.Increment.DieWidth;
        public string DieWidthUnitText => CurrentCalculation.DieWidthUnitText;

        #endregion Die width

        #region Die entry radius

        public string DieEntryRadius
        {
            get => ShowLength(Input.DieRadius_Rd_Unitmm);
            set
            {
                if (!AppStep1VM.ReadChangedValue(value, Input.DieRadius_Rd_Unitmm, out double dieEntryRadius))
                    return;

                Input.DieRadius_Rd_Unitmm = dieEntryRadius;
                OnPropertyChanged();
                OnToolingChanged();
            }
        }

        public double DieEntryRadiusMaximumValue => ValidationHelper.DieEntryRadiusLimit(ValidationType.ErrorMax);
        public double DieEntryRadiusMinimumValue => ValidationHelper.DieEntryRadiusLimit(ValidationType.ErrorMin);
        public double DieEntryRadiusStepperIncrement => DefaultValueHelper.Instance.DefaultValues.Increment.DieEntryRadius;
        public string DieEntryRadiusUnitText => CurrentCalculation.DieEntryRadiusUnitText;

        #endregion Die entry radius

        #region Die angle

        /// <summary>
        /// Degrees in both unit systems, shown as the results page shows angles.
        /// </summary>
        public string DieAngle
        {
            get => AppStep1VM.ShowInput(Input.DieAngle, ConversionHelper.RoundDoubleValueForAngleValues(Input.DieAngle, MeasurementUnit));
            set
            {
                if (!AppStep1VM.ReadChangedValue(value, Input.DieAngle, out double dieAngle))
                    return;

                Input.DieAngle = dieAngle;
                OnPropertyChanged();
            }
        }

        public double DieAngleMaximumValue => ValidationHelper.DieAngleLimit(ValidationType.ErrorMax);
        public double DieAngleMinimumValue => ValidationHelper.DieAngleLimit(ValidationType.ErrorMin);
        public double DieAngleStepperIncrement => DefaultValueHelper.Instance.DefaultValues.Increment.DieAngle;
        public string DieAngleUnitText => CurrentCalculation.DieAngleUnitText;

        #endregion Die angle

        #region Die depth

        public string DieDepth
        {
            get => ShowLength(Input.DieDepth_D_Unitmm);
            set
            {
                if (!AppStep1VM.ReadChangedValue(value, Input.DieDepth_D_Unitmm, out double dieDepth))
                    return;

                Input.DieDepth_D_Unitmm = dieDepth;
                OnPropertyChanged();
            }
        }

        public double DieDepthMaximumValue => ValidationHelper.DieDepthLimit(ValidationType.ErrorMax);
        public double DieDepthMinimumValue => ValidationHelper.DieDepthLimit(ValidationType.ErrorMin);
        public double DieDepthStepperIncrement => DefaultValueHelper.Instance.DefaultValues.Increment.DieDepth;
        public string DieDepthUnitText => CurrentCalculation.DieDepthUnitText;

        #endregion Die depth

        #region Validation

        /// <summary>
        /// Each check compares punch radius, die width and die entry radius with each other, so a
        /// new object goes out for all three whenever one of them changes.
        /// </summary>
        public BendcalcValidation PunchRadiusValidation => ValidationHelper.IsValidPunchRadius();
        public BendcalcValidation DieWidthValidation => ValidationHelper.IsValidDieWidth();
        public BendcalcValidation DieEntryRadiusValidation => ValidationHelper.IsValidDieEntryRadius();

        private void OnToolingChanged()
        {
            OnPropertyChanged(nameof(PunchRadiusValidation));
            OnPropertyChanged(nameof(DieWidthValidation));
            OnPropertyChanged(nameof(DieEntryRadiusValidation));
        }

        #endregion Validation
    }
}
