/*
 * Flat record of one saved bend calculation. It joins who ran it and when, the unit system and
 * language, the inputs and the result, and the picker choices and unit label strings needed to
 * show or share it again without recomputing.
 */
using SELROZA.BendCalc.BendCalc.Data;
using SELROZA.BendCalc.Models;
using System;

namespace SELROZA.BendCalc.BendCalc.DTO
{
    public class BendCalcResultsDTO
    {
        public int Id { get; set; }
        public string TranslationsLanguage { get; set; }
        /// <summary>
        /// Stored beside TimeStampUTC so the phone's local time of the calculation can be rebuilt
        /// from the UTC value.
        /// </summary>
        public TimeSpan PhoneDateTimeZoneOffset { get; set; }
        public string ShareToEmail { get; set; }
        public string CalculationName { get; set; }
        public Guid UserId { get; set; }
        public DateTime TimeStampUTC { get; set; }
        public Unit MeasurementUnitType { get; set; }
        public UserInputValues InputForBendCalculation { get; set; }
        public BendCalcResult Result { get; set; }
        /// <summary>
        /// Each picker is kept twice, as its selected index and as its formatted display text.
        /// </summary>
        public int PickerSteelTypeSelectedIndex { get; set; }
        public string PickerSteelTypeSelectedStringFormatted { get; set; }
        /// <summary>
        /// Ready-made unit label strings, one per displayed value, stored as text rather than
        /// derived from MeasurementUnitType.
        /// </summary>
        public string SteelThicknessUnitText { get; set; }
        public string BendLengthUnitText { get; set; }
        public int PickerDieTypeSelectedIndex { get; set; }
        public double SliderFrictionIndex { get; set; }
        public string PickerDieTypeSelectedStringFormatted { get; set; }
        public string DieAngleUnitText { get; set; }
        public string PunchRadiusUnitText { get; set; }
        public string DieWidthUnitText { get; set; }
        public string DieEntryRadiusUnitText { get; set; }
        public string OpeningAngleUnitText { get; set; }
        public string SpringBackUnitText { get; set; }
        public string MinimumDieDepthUnitText { get; set; }
        public string MinimumFlangeHeightUnitText { get; set; }
        public string PunchDepthUnitText { get; set; }
        public string OpeningAngleAtMaximalStrokeUnitText { get; set; }
        public string BendForceNewtonsUnitText { get; set; }
        public string BendForceTonsUnitText { get; set; }
        public string BendForceTonsMeterUnitText { get; set; }
    }
}
