using System;
using System.Collections.Generic;
using System.Globalization;
using SELROZA.BendCalc.BendCalc.BL;
using SELROZA.BendCalc.BendCalc.Data;
using SELROZA.BendCalc.Models;
using SELROZA.BendCalc.SharedState;
using SELROZA.BendCalc.Translations;

namespace SELROZA.BendCalc.VM
{
    /// <summary>
    /// Step 1 of a calculation: steel brand and grade, thickness, bend length and bend direction.
    /// Every value lives in LocalState.Instance.CurrentCalculation, in the calculation's own unit
    /// system, so a new calculation (CLEAR_CALCULATION) needs nothing from this view model.
    /// </summary>
    public class AppStep1VM : BaseVM
    {
        Calculation CurrentCalculation => LocalState.Instance.CurrentCalculation;
        UserInputValues Input => CurrentCalculation.InputForBendCalculation;
        Unit MeasurementUnit => CurrentCalculation.MeasurementUnitType;

        #region Unit notification

        /// <summary>
        /// Names the unit system new calculations use; tapping the notification opens Settings.
        /// The literal \n is turned into a line break by the NewLineConverter.
        /// </summary>
        public string AppStep1UnitNotificationText =>
            Translator.Instance.Translate("SettingsLblUnit") + ": "
            + TranslatorBendCalc.Instance.Translate(MeasurementUnit == Unit.Metric ? "MeasurementUnitMetric" : "MeasurementUnitImperial")
            + "\\n" + Translator.Instance.Translate("SettingsPickerUnit");

        #endregion Unit notification

        #region Steel brand and grade

        public List<string> AppStep1PickerSteelBrandItemsSource => DropdownHelper.SteelBrandsStringList();

        public int AppStep1PickerSteelBrandSelectedIndex
        {
            get => CurrentCalculation.PickerSteelBrandSelectedIndex;
            set
            {
                // -1 is the picker clearing itself, not a choice, and the same brand changes nothing.
                if (value < 0 || value == CurrentCalculation.PickerSteelBrandSelectedIndex)
                    return;

                Input.SteelBrand = DropdownHelper.SteelBrandIndexToSteelBrand(value);

                // A grade of another brand is dropped, so the grade picker starts empty for the
                // new brand.
                if (Input.SteelGrade != null && Input.SteelGrade.GroupName != Input.SteelBrand)
                    Input.SteelGrade = null;

                OnPropertyChanged();
                OnPropertyChanged(nameof(AppStep1PickerSteelBrandSelected));
                // The index goes before the list: the picker re-selects its old index in the new
                // list, which may be shorter.
                OnPropertyChanged(nameof(AppStep1PickerSteelTypeSelectedIndex));
                OnPropertyChanged(nameof(AppStep1PickerSteelTypeItemsSource));
                OnPropertyChanged(nameof(AppStep1PickerSteelTypeSelected));
            }
        }

        public bool AppStep1PickerSteelBrandSelected => Input.SteelBrand != null;

        /// <summary>
        /// The grades of the chosen brand, in data order, as SteelIndexToSteelGrade counts them.
        /// </summary>
        public List<string> AppStep1PickerSteelTypeItemsSource => DropdownHelper.SteelGradesStringList(Input.SteelBrand);

        public int AppStep1PickerSteelTypeSelectedIndex
        {
            get => CurrentCalculation.PickerSteelTypeSelectedIndex;
            set
            {
                if (value < 0 || value == CurrentCalculation.PickerSteelTypeSelectedIndex)
                    return;

                Input.SteelGrade = DropdownHelper.SteelIndexToSteelGrade(value, Input.SteelBrand);

                // The grade sets its default thickness and the recommended tooling of step 2.
                DefaultValueHelper.Instance.SteelGradeChanged();

                OnPropertyChanged();
                OnPropertyChanged(nameof(AppStep1PickerSteelTypeSelected));
                OnThicknessChanged();
            }
        }

        public bool AppStep1PickerSteelTypeSelected => Input.SteelGrade != null;

        #endregion Steel brand and grade

        #region Steel thickness

        public string SteelThickness
        {
            get => ShowInput(Input.MaterialThickness_t_Unitmm, ConversionHelper.RoundDoubleValueForDisplay(Input.MaterialThickness_t_Unitmm, MeasurementUnit));
            set
            {
                if (!ReadChangedValue(value, Input.MaterialThickness_t_Unitmm, out double thickness))
                    return;

                Input.MaterialThickness_t_Unitmm = thickness;

                // Punch radius, die width and die entry radius follow the thickness.
                if (Input.SteelGrade != null)
                    DefaultValueHelper.Instance.SteelThicknessChanged();

                OnThicknessChanged();
            }
        }

        public double SteelThicknessMaximumValue => ValidationHelper.SteelThicknessLimit(ValidationType.ErrorMax);
        public double SteelThicknessMinimumValue => ValidationHelper.SteelThicknessLimit(ValidationType.ErrorMin);
        public double SteelThicknessStepperIncrement => DefaultValueHelper.Instance.DefaultValues.Increment.SteelThickness;
        public string SteelThicknessUnitText => CurrentCalculation.SteelThicknessUnitText;

        /// <summary>
        /// The thickness sets the grade's limits, the thickness increment and the bend length
        /// minimum (8 × thickness).
        /// </summary>
        private void OnThicknessChanged()
        {
            OnPropertyChanged(nameof(SteelThickness));
            OnPropertyChanged(nameof(SteelThicknessMaximumValue));
            OnPropertyChanged(nameof(SteelThicknessMinimumValue));
            OnPropertyChanged(nameof(SteelThicknessStepperIncrement));
            OnPropertyChanged(nameof(BendLength));
            OnPropertyChanged(nameof(BendLengthMaximumValue));
            OnPropertyChanged(nameof(BendLengthMinimumValue));
        }

        #endregion Steel thickness

        #region Bend length

        public string BendLength
        {
            get => ShowInput(Input.LengthOfBend_B_Unitmm, ConversionHelper.RoundDoubleValueForDisplay(Input.LengthOfBend_B_Unitmm, MeasurementUnit));
            set
            {
                if (!ReadChangedValue(value, Input.LengthOfBend_B_Unitmm, out double length))
                    return;

                Input.LengthOfBend_B_Unitmm = length;
                OnPropertyChanged();
            }
        }

        public double BendLengthMaximumValue => ValidationHelper.BendLengthLimit(ValidationType.ErrorMax);
        public double BendLengthMinimumValue => ValidationHelper.BendLengthLimit(ValidationType.ErrorMin);
        public double BendLengthStepperIncrement => DefaultValueHelper.Instance.DefaultValues.Increment.BendLength;
        public string BendLengthUnitText => CurrentCalculation.BendLengthUnitText;

        #endregion Bend length

        #region Bend direction

        /// <summary>
        /// One item per BendCalcBendDirection value, in enum order, so the radio index is the enum
        /// value. CustomRadioButtonGrp reads each item as "header;description".
        /// </summary>
        public List<string> AppStep1RadioBtnGrp_ItemsSource => new List<string>
        {
            TranslatorBendCalc.Instance.Translate("AppStep1BendDirectionAlong"),
            TranslatorBendCalc.Instance.Translate("AppStep1BendDirectionTransverse")
        };

        public int AppStep1RadioBtnGrp_SelectedIndex
        {
            get => (int)Input.BendDirection;
            set
            {
                if (value < 0 || value == (int)Input.BendDirection)
                    return;

                Input.BendDirection = (BendCalcBendDirection)value;

                // The recommended punch radius differs along and transverse to the rolling
                // direction.
                if (Input.SteelGrade != null)
                    DefaultValueHelper.Instance.SteelThicknessChanged();

                OnPropertyChanged();
            }
        }

        #endregion Bend direction

        #region Input reading

        /// <summary>
        /// The entry and the stepper of a field are both bound to one text. It shows as
        /// ConversionHelper rounds it, unless that would change the value (a 1/16 in step has
        /// four decimals): the stepper reads the text back, and a text that differs from the value
        /// it wrote makes it and the view model set each other without end. Also used by AppStep2VM.
        /// </summary>
        internal static string ShowInput(double value, string rounded)
        {
            if (Math.Abs(double.Parse(rounded.Replace(',', '.'), CultureInfo.InvariantCulture) - value) < Tolerance)
                return rounded;

            return value.ToString("0.0#####", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads a value as the entry or the stepper gives it, with a dot or a comma as decimal
        /// mark. Gives false when the text is no number or holds the value already stored, so a
        /// text coming back from a control changes nothing. Also used by AppStep2VM.
        /// </summary>
        internal static bool ReadChangedValue(string text, double stored, out double value)
        {
            if (text == null || !double.TryParse(text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                value = stored;
                return false;
            }

            return Math.Abs(value - stored) >= Tolerance;
        }

        /// <summary>
        /// Far below any shown digit, above the noise of the products DefaultValueHelper computes.
        /// </summary>
        const double Tolerance = 1e-9;

        #endregion Input reading
    }
}
