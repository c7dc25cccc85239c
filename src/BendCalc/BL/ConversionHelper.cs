using System;
using SELROZA.BendCalc.BendCalc.Data;
using SELROZA.BendCalc.Models;

namespace SELROZA.BendCalc.BendCalc.BL
{
    public static class ConversionHelper
    {
        /// <summary>
        /// Lengths use 25.4 mm per inch, so 50.8 mm becomes 2 in. Any target unit that is not
        /// Imperial is treated as Metric.
        /// </summary>
        public static double ConvertMeasurement(double value, Unit fromMeasurementUnit, Unit toMeasurementUnit)
        {
            
            //This is needed e.g. in validation, in UI validation is based on actual values stored in SELROZA.BendCalc.SharedState.LocalState.Instance.CurrentCalculation.InputForBendCalculation,
            //so no conversion conducted before validation, therefore this is needed.
            if (value == 0 || fromMeasurementUnit == toMeasurementUnit)  
            {
                return value;
            }

            if (toMeasurementUnit == Unit.Imperial)
                return value / 25.4;
            else
                return value * 25.4;
        }

        /// <summary>
        /// Uses 1.102311310924 short tons per metric tonne, so 10 t becomes about 11.02.
        /// </summary>
        public static double ConvertTons(double value, Unit fromMeasurementUnit, Unit toMeasurementUnit)
        {
            if (value == 0 || fromMeasurementUnit == toMeasurementUnit)  //This is needed e.g. in validation, in UI validation is based on actual values stored in SELROZA.BendCalc.SharedState.LocalState.Instance.CurrentCalculation.InputForBendCalculation, so no conversion conducted before validation, therefore this is needed.
            {
                return value;
            }

            if (toMeasurementUnit == Unit.Imperial)
                return value * 1.102311310924;
            else
                return value / 1.102311310924;
        }

        /// <summary>
        /// Uses 224.809 per unit of force, so 1 becomes 224.809 when converted to imperial.
        /// </summary>
        public static double ConvertForce(double value, Unit fromMeasurementUnit, Unit toMeasurementUnit)
        {
            if (value == 0 || fromMeasurementUnit == toMeasurementUnit)  //This is needed e.g. in validation, in UI validation is based on actual values stored in SELROZA.BendCalc.SharedState.LocalState.Instance.CurrentCalculation.InputForBendCalculation, so no conversion conducted before validation, therefore this is needed.
            {
                return value;
            }

            if (toMeasurementUnit == Unit.Imperial)
                return value * 224.809;
            else
                return value / 224.809;
        }

        /// <summary>
        /// Tonnes per metre to short tons per foot: 1.102311310924 / 3.280839895, multiplying when
        /// converting to imperial and dividing when converting to metric.
        /// </summary>
        public static double ConvertForcePerMeasurement(double value, Unit fromMeasurementUnit, Unit toMeasurementUnit)
        {
            if (value == 0 || fromMeasurementUnit == toMeasurementUnit)  //This is needed e.g. in validation, in UI validation is based on actual values stored in SELROZA.BendCalc.SharedState.LocalState.Instance.CurrentCalculation.InputForBendCalculation, so no conversion conducted before validation, therefore this is needed.
            {
                return value;
            }

            if (toMeasurementUnit == Unit.Imperial)
                return value * (1.102311310924 / 3.280839895);
            else
                return value / (1.102311310924 / 3.280839895); ;
        }

        /// <summary>
        /// Changes the passed object in place and returns it. Only these five lengths are
        /// converted. The unit flag is set to Metric so the input is not converted a second time.
        /// </summary>
        public static UserInputValues ConvertInputFromImperialToMetric(UserInputValues input)
        {
            Unit fromUnit = Unit.Imperial;
            Unit toUnit = Unit.Metric;

            input.DieRadius_Rd_Unitmm = ConvertMeasurement(input.DieRadius_Rd_Unitmm, fromUnit, toUnit);
            input.PunchRadius_Rk_Unitmm = ConvertMeasurement(input.PunchRadius_Rk_Unitmm, fromUnit, toUnit);
            input.DieWidth_W_Unitmm = ConvertMeasurement(input.DieWidth_W_Unitmm, fromUnit, toUnit);
            input.LengthOfBend_B_Unitmm = ConvertMeasurement(input.LengthOfBend_B_Unitmm, fromUnit, toUnit);
            input.MaterialThickness_t_Unitmm = ConvertMeasurement(input.MaterialThickness_t_Unitmm, fromUnit, toUnit);
            input.UnitSystemOfInputValues = Unit.Metric;


            return input;
        }

        /// <summary>
        /// Changes the result in place. Only the load, length and force fields listed here are
        /// converted, and angles stay in degrees.
        /// </summary>
        public static BendCalcResult ConvertResultFromMetricToImperial(BendCalcResult result)
        {
            Unit fromUnit = Unit.Metric;
            Unit toUnit = Unit.Imperial;

            result.MaxLoad_HighFriction_UnitTon = ConvertTons(result.MaxLoad_HighFriction_UnitTon, fromUnit, toUnit);
            result.MaxLoad_MediumFriction_UnitTon = ConvertTons(result.MaxLoad_MediumFriction_UnitTon, fromUnit, toUnit);
            result.MaxLoad_LowFriction_UnitTon = ConvertTons(result.MaxLoad_LowFriction_UnitTon, fromUnit, toUnit);

            result.MinDieDepth_Unitmm = ConvertMeasurement(result.MinDieDepth_Unitmm, fromUnit, toUnit);
            result.MinFlangeHeight_Flmin_Unitmm = ConvertMeasurement(result.MinFlangeHeight_Flmin_Unitmm, fromUnit, toUnit);
            result.S2_at_StrokeStop_Unitmm = ConvertMeasurement(result.S2_at_StrokeStop_Unitmm, fromUnit, toUnit);

            result.MaximumForceNewtons_LowFriction = ConvertForce(result.MaximumForceNewtons_LowFriction, fromUnit, toUnit);
            result.MaximumForceNewtons_MediumFriction = ConvertForce(result.MaximumForceNewtons_MediumFriction, fromUnit, toUnit);
            result.MaximumForceNewtons_HighFriction = ConvertForce(result.MaximumForceNewtons_HighFriction, fromUnit, toUnit);

            result.MaximumForceNewtonsPerMeter_LowFriction = ConvertForcePerMeasurement(result.MaximumForceNewtonsPerMeter_LowFriction, fromUnit, toUnit);
            result.MaximumForceNewtonsPerMeter_MediumFriction = ConvertForcePerMeasurement(result.MaximumForceNewtonsPerMeter_MediumFriction, fromUnit, toUnit);
            result.MaximumForceNewtonsPerMeter_HighFriction = ConvertForcePerMeasurement(result.MaximumForceNewtonsPerMeter_HighFriction, fromUnit, toUnit);

            return result;
        }

        
        /// <summary>
        /// Imperial values show 3 decimals and metric values show 1, with midpoint values rounded
        /// away from zero. For example, 1.2345 in shows as "1.235" and 2.25 mm shows as "2.3".
        /// </summary>
        public static string RoundDoubleValueForDisplay(double value, Unit valueMeasurementUnit)
        {
            if(valueMeasurementUnit == Unit.Imperial)
            {
                return Math.Round(value, 3, MidpointRounding.AwayFromZero).ToString("0.000");
            }
            else
            {
                return Math.Round(value, 1, MidpointRounding.AwayFromZero).ToString("0.0");
            }
        }

        /// <summary>
        /// The unit argument is not used. The result is always 1 decimal.
        /// </summary>
        public static string RoundDoubleValueForForceValues(double value, Unit valueMeasurementUnit)
        {
            return Math.Round(value, 1, MidpointRounding.AwayFromZero).ToString("0.0");
        }

        public static string RoundDoubleValueForAngleValues(double value, Unit valueMeasurementUnit)
        {
            return Math.Round(value, 1, MidpointRounding.AwayFromZero).ToString("0.0");
        }
    }
}
