/*
 * Holds one bend calculation as the app keeps and saves it. It stores the user inputs in a
 * UserInputValues, the computed BendCalcResult, save metadata, and view state such as the selected
 * results index and the footer flag. The remaining read-only properties derive picker indexes and
 * display strings from the inputs. They read unit labels from the shared DefaultValueHelper
 * singleton, so those labels change when the defaults change, not when this object does.
 */
using System;
using SELROZA.BendCalc.BendCalc.BL;
using SELROZA.BendCalc.BendCalc.Data;

namespace SELROZA.BendCalc.Models
{
    public class Calculation
    {
        public int CurrentViewID { get; set; } = 0;
        /// <summary>
        /// A public field rather than a property; LocalState sets it to 1 when defaults are
        /// applied.
        /// </summary>
        public int AppResultsBtnGrpSelectedIndex;
        public bool ResultsFooterShown { get; set; } = false;
        public DateTime SaveTimeStamp { get; set; }
        public string SaveName { get; set; }
        /// <summary>
        /// Uses the "g" pattern, short date plus short time, in the culture current at each read,
        /// so the text can change after a culture switch.
        /// </summary>
        public string SaveTimeStampShort => SaveTimeStamp.ToString("g",
        System.Globalization.CultureInfo.CurrentCulture);
        public string AppVersion { get; set; }
        public Unit MeasurementUnitType { get; set; }
        public bool LoadingCalc { get; set; }
        /// <summary>
        /// Created non-null so the derived picker properties below can dereference it; setting it
        /// to null makes those getters throw.
        /// </summary>
        public UserInputValues InputForBendCalculation { get; set; } = new UserInputValues();
        public BendCalcResult Result { get; set; } = new BendCalcResult();

        public int PickerSteelBrandSelectedIndex { get=> DropdownHelper.SteelGradeBrandToDropdownIndex(InputForBendCalculation.SteelBrand);}
        /// <summary>
        /// Requires a non-null SteelGrade; LocalState resets it to null, and it stays null until a
        /// grade is assigned.
        /// </summary>
        public string PickerSteelBrandSelectedStringFormatted { get=> InputForBendCalculation.SteelGrade.GroupName;}

        public int PickerSteelTypeSelectedIndex { get=>DropdownHelper.SteelGradeToDropdownIndex(InputForBendCalculation.SteelGrade);}
        public string PickerSteelTypeSelectedStringFormatted { get=> InputForBendCalculation.SteelGrade.SteelGradeTitle;}

        /// <summary>
        /// Unit labels come from the shared default values, not from MeasurementUnitType, so every
        /// Calculation shows the same labels at a given moment.
        /// </summary>
        public string SteelThicknessUnitText { get => DefaultValueHelper.Instance.DefaultValues.Unit.SteelThickness.GetDisplayName(); }
        public string BendLengthUnitText { get => DefaultValueHelper.Instance.DefaultValues.Unit.BendLength.GetDisplayName();}

        /// <summary>
        /// Kept here rather than in the inputs; the string property below maps this index to a die
        /// name through DropdownHelper.
        /// </summary>
        public int PickerDieTypeSelectedIndex { get; set; } = 0;
        public double SliderFrictionIndex { get; set; }
        public string PickerDieTypeSelectedStringFormatted { get => DropdownHelper.DieEnumIndexToString(PickerDieTypeSelectedIndex); }

        public string DieAngleUnitText { get => DefaultValueHelper.Instance.DefaultValues.Unit.DieAngle.GetDisplayName(); }
        public string PunchRadiusUnitText { get => DefaultValueHelper.Instance.DefaultValues.Unit.PunchRadius.GetDisplayName(); }
        public string DieWidthUnitText { get => DefaultValueHelper.Instance.DefaultValues.Unit.DieWidth.GetDisplayName(); }
        public string DieDepthUnitText { get => DefaultValueHelper.Instance.DefaultValues.Unit.DieDepth.GetDisplayName(); }
        public string DieEntryRadiusUnitText { get => DefaultValueHelper.Instance.DefaultValues.Unit.DieEntryRadius.GetDisplayName(); }
        public string OpeningAngleUnitText { get => DefaultValueHelper.Instance.DefaultValues.Unit.OpeningAngle.GetDisplayName(); }
        public string SpringBackUnitText { get => DefaultValueHelper.Instance.DefaultValues.Unit.SpringBack.GetDisplayName(); }
        public string MinimumDieDepthUnitText { get => DefaultValueHelper.Instance.DefaultValues.Unit.MinimumDieDepth.GetDisplayName(); }
        public string MinimumFlangeHeightUnitText { get => DefaultValueHelper.Instance.DefaultValues.Unit.MinimumFlangeHeight.GetDisplayName(); }
        public string PunchDepthUnitText { get => DefaultValueHelper.Instance.DefaultValues.Unit.PunchDepth.GetDisplayName(); }
        public string OpeningAngleAtMaximalStrokeUnitText { get => DefaultValueHelper.Instance.DefaultValues.Unit.OpeningAngleAtMaximalStroke.GetDisplayName(); }
        public string BendForceNewtonsUnitText { get => DefaultValueHelper.Instance.DefaultValues.Unit.BendForceNewtons.GetDisplayName(); }
        public string BendForceTonsUnitText { get => DefaultValueHelper.Instance.DefaultValues.Unit.BendForceTons.GetDisplayName(); }
        public string BendForceTonsMeterUnitText { get => DefaultValueHelper.Instance.DefaultValues.Unit.BendForceTonsMeter.GetDisplayName(); }


    }
}
