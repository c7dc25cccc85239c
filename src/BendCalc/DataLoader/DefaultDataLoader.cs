/*
 * Builds the starting values for the calculator's inputs in a metric and an imperial form. Each
 * call returns a new BendCalcDefaults holding three parallel objects: RecommendedDefault gives
 * each input's initial value, Increment its step and Unit its unit. Result-only quantities such as
 * springback, minimum die depth, flange height, punch depth and the bend forces get a unit but no
 * value or step. The two methods set the same fields and differ only in numbers and units.
 */
using SELROZA.BendCalc.BendCalc.Data;
using Microsoft.AppCenter.Analytics;

namespace SELROZA.BendCalc.BendCalc.DataLoader
{
    public static class DefaultDataLoader
    {
        /// <summary>
        /// Metric set: every length is in millimetres with a 1 mm step, and every angle is in
        /// degrees with a 1° step.
        /// </summary>
        public static BendCalcDefaults LoadMetricDefaults()
        {
            BendCalcDefaults defaults = new BendCalcDefaults();
            defaults.RecommendedDefault = new BendCalcVariables();
            defaults.Unit = new BendCalcVariableUnits();
            defaults.Increment = new BendCalcVariables();

            defaults.RecommendedDefault.SteelThickness = 1.0;
            defaults.Unit.SteelThickness = BendCalcUnit.Metric_Millimeter_mm;
            defaults.Increment.SteelThickness = 1.0;

            defaults.RecommendedDefault.BendLength = 1000.0;
            defaults.Unit.BendLength = BendCalcUnit.Metric_Millimeter_mm;
            defaults.Increment.BendLength = 1.0;

            // Starts at -1, one before the first valid index 0, with a step of 1; both methods use
            // the same values.
            defaults.RecommendedDefault.PickerDieTypeSelectedIndex = -1;
            defaults.Increment.PickerDieTypeSelectedIndex = 1;

            defaults.RecommendedDefault.PunchRadius = 1.0;
            defaults.Unit.PunchRadius = BendCalcUnit.Metric_Millimeter_mm;
            defaults.Increment.PunchRadius = 1.0;

            defaults.RecommendedDefault.DieWidth = 100;
            defaults.Unit.DieWidth = BendCalcUnit.Metric_Millimeter_mm;
            defaults.Increment.DieWidth = 1.0;

            defaults.RecommendedDefault.DieEntryRadius = 1.0;
            defaults.Unit.DieEntryRadius = BendCalcUnit.Metric_Millimeter_mm;
            defaults.Increment.DieEntryRadius = 1.0;

            defaults.RecommendedDefault.OpeningAngle = 90.0;
            defaults.Unit.OpeningAngle = BendCalcUnit.Angle_degr;
            defaults.Increment.OpeningAngle = 1.0;

            defaults.RecommendedDefault.DieDepth = 1;
            defaults.Unit.DieDepth = BendCalcUnit.Metric_Millimeter_mm;
            defaults.Increment.DieDepth = 1.0;

            defaults.RecommendedDefault.DieAngle = 70.0;
            defaults.Unit.DieAngle = BendCalcUnit.Angle_degr;
            defaults.Increment.DieAngle = 1.0;

            // Force results use kilonewtons, tonnes and tonnes per metre, matching the kN and
            // tonne values that CalculateBending produces.
            defaults.Unit.SpringBack = BendCalcUnit.Angle_degr;
            defaults.Unit.MinimumDieDepth = BendCalcUnit.Metric_Millimeter_mm;
            defaults.Unit.MinimumFlangeHeight = BendCalcUnit.Metric_Millimeter_mm;
            defaults.Unit.PunchDepth = BendCalcUnit.Metric_Millimeter_mm;
            defaults.Unit.OpeningAngleAtMaximalStroke = BendCalcUnit.Angle_degr;
            defaults.Unit.BendForceNewtons = BendCalcUnit.Metric_KiloNewton_kN;
            defaults.Unit.BendForceTons = BendCalcUnit.Metric_Tons_t;
            defaults.Unit.BendForceTonsMeter = BendCalcUnit.Metric_TonsPerMeter_t_m;

            return defaults;
        }



        /// <summary>
        /// Imperial set: lengths are in inches, most with 1/16 in (0.0625) steps, and angles stay
        /// in degrees. The values are round inch sizes, not conversions of the metric ones: 39 in
        /// is 990.6 mm against 1000 mm, 3 in is 76.2 mm against 100 mm, and 0.0625 in is 1.5875 mm
        /// against 1 mm.
        /// </summary>
        public static BendCalcDefaults LoadImperialDefaults()
        {
            BendCalcDefaults defaults = new BendCalcDefaults();
            defaults.RecommendedDefault = new BendCalcVariables();
            defaults.Unit = new BendCalcVariableUnits();
            defaults.Increment = new BendCalcVariables();

            defaults.RecommendedDefault.SteelThickness = 0.0625;
            defaults.Unit.SteelThickness = BendCalcUnit.Imperial_inch_in;
            defaults.Increment.SteelThickness = 0.0625;

            defaults.RecommendedDefault.BendLength = 39;
            defaults.Unit.BendLength = BendCalcUnit.Imperial_inch_in;
            defaults.Increment.BendLength = 0.0625;

            defaults.RecommendedDefault.PickerDieTypeSelectedIndex = -1;
            defaults.Increment.PickerDieTypeSelectedIndex = 1;

            defaults.RecommendedDefault.PunchRadius = 0.0625;
            defaults.Unit.PunchRadius = BendCalcUnit.Imperial_inch_in;
            defaults.Increment.PunchRadius = 0.0625;

            defaults.RecommendedDefault.DieWidth = 3;
            defaults.Unit.DieWidth = BendCalcUnit.Imperial_inch_in;
            defaults.Increment.DieWidth = 0.0625;

            defaults.RecommendedDefault.DieEntryRadius = 0.125;
            defaults.Unit.DieEntryRadius = BendCalcUnit.Imperial_inch_in;
            defaults.Increment.DieEntryRadius = 0.0625;

            defaults.RecommendedDefault.OpeningAngle = 90.0;
            defaults.Unit.OpeningAngle = BendCalcUnit.Angle_degr;
            defaults.Increment.OpeningAngle = 1.0;

            // Die depth starts at one step, 0.0625 in, where the metric set starts at 1 mm.
            defaults.RecommendedDefault.DieDepth = 0.0625;
            defaults.Unit.DieDepth = BendCalcUnit.Imperial_inch_in;
            defaults.Increment.DieDepth = 0.0625;

            defaults.RecommendedDefault.DieAngle = 70.0;
            defaults.Unit.DieAngle = BendCalcUnit.Angle_degr;
            defaults.Increment.DieAngle = 1.0;

            defaults.Unit.SpringBack = BendCalcUnit.Angle_degr;
            defaults.Unit.MinimumDieDepth = BendCalcUnit.Imperial_inch_in;
            defaults.Unit.MinimumFlangeHeight = BendCalcUnit.Imperial_inch_in;
            defaults.Unit.PunchDepth = BendCalcUnit.Imperial_inch_in;
            defaults.Unit.OpeningAngleAtMaximalStroke = BendCalcUnit.Angle_degr;
            // Forces are in pound-force, short tons and short tons per foot, while springback and
            // the opening angle stay in degrees.
            defaults.Unit.BendForceNewtons = BendCalcUnit.Imperial_Pound_lbf;
            defaults.Unit.BendForceTons = BendCalcUnit.Imperial_ShortTons_ST;
            defaults.Unit.BendForceTonsMeter = BendCalcUnit.Imperial_ShortTonsPerFeet_ST_ft;

            return defaults;
        }


    }

}
