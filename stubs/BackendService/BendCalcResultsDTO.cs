// Stand-in for the app's mobile-apps web service: the parts of the app's BendCalcResultsDTO
// (src/BendCalc/DTO) that the share mail shows. The app's own file cannot be linked here, because
// its input type pulls in the app's steel-grade data loader. JSON names match the app's members;
// anything else the app sends is ignored.
using SELROZA.BendCalc.Models;

namespace SELROZA.BendCalc.BackendService
{
    public class BendCalcResultsDTO
    {
        public string TranslationsLanguage { get; set; }
        public TimeSpan PhoneDateTimeZoneOffset { get; set; }
        public string ShareToEmail { get; set; }
        public string CalculationName { get; set; }
        public Guid UserId { get; set; }
        public DateTime TimeStampUTC { get; set; }
        public Unit MeasurementUnitType { get; set; }
        public UserInputValues InputForBendCalculation { get; set; }
        public BendCalcResult Result { get; set; }
        public string PickerSteelTypeSelectedStringFormatted { get; set; }
        public string PickerDieTypeSelectedStringFormatted { get; set; }
        public double SliderFrictionIndex { get; set; }
        public string SteelThicknessUnitText { get; set; }
        public string BendLengthUnitText { get; set; }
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

    // The app's UserInputValues and BendCalcResult use public fields; the JSON names are the same.
    public class UserInputValues
    {
        public double DieRadius_Rd_Unitmm { get; set; }
        public double PunchRadius_Rk_Unitmm { get; set; }
        public double MaterialThickness_t_Unitmm { get; set; }
        public double DieWidth_W_Unitmm { get; set; }
        public double LengthOfBend_B_Unitmm { get; set; }
        public int BendDirection { get; set; } // 0 = along (longitudinal), 1 = transverse
        public double TargetBendingAngle { get; set; }
        public double DieAngle { get; set; }
        public string SteelBrand { get; set; }
    }

    public class BendCalcResult
    {
        public double BendingTo_o2_Unitdegr { get; set; }
        public double S2_at_StrokeStop_Unitmm { get; set; }
        public double MinFlangeHeight_Flmin_Unitmm { get; set; }
        public double MinDieDepth_Unitmm { get; set; }
        public double MaximumForceNewtons_LowFriction { get; set; }
        public double MaximumForceNewtons_MediumFriction { get; set; }
        public double MaximumForceNewtons_HighFriction { get; set; }
        public double MaximumForceNewtonsPerMeter_LowFriction { get; set; }
        public double MaximumForceNewtonsPerMeter_MediumFriction { get; set; }
        public double MaximumForceNewtonsPerMeter_HighFriction { get; set; }
        public double MaxLoad_LowFriction_UnitTon { get; set; }
        public double MaxLoad_MediumFriction_UnitTon { get; set; }
        public double MaxLoad_HighFriction_UnitTon { get; set; }
        public double SpringBack_SB_Unitdegr { get; set; }
        public double OpeningAngleAtMaximalStrokeAccuracy { get; set; }
        public double PunchDepthAccuracy { get; set; }
        public double SpringbackAccuracy { get; set; }
        public bool ResultCanBeCalculated { get; set; }
    }
}
