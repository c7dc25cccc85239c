/*
 * Output record of one bend calculation, with fields suffixed by their unit. It holds angles,
 * stroke and minimum dimensions, and maximum force in newtons, newtons per metre and tons at low,
 * medium and high friction, plus accuracy figures and a moment arm.
 */
namespace SELROZA.BendCalc.BendCalc.Data
{
    public class BendCalcResult
    {
        public double BendingTo_o2_Unitdegr;

        public double BendingTo_B21_Unitdegr;

        public double S2_at_StrokeStop_Unitmm;

        public double MinFlangeHeight_Flmin_Unitmm;
        public double MinDieDepth_Unitmm;

        public double MaximumForceNewtons_LowFriction;
        public double MaximumForceNewtons_MediumFriction;
        public double MaximumForceNewtons_HighFriction;
        public double MaximumForceNewtonsPerMeter_LowFriction;
        public double MaximumForceNewtonsPerMeter_MediumFriction;
        public double MaximumForceNewtonsPerMeter_HighFriction;

        public double KnifeContactAngle_C2_Unitdegr;

        public double MaxLoad_LowFriction_UnitTon;
        public double MaxLoad_MediumFriction_UnitTon;
        public double MaxLoad_HighFriction_UnitTon;

        public double SpringBack_SB_Unitdegr;

        public double OpeningAngleAtMaximalStrokeAccuracy;
        public double PunchDepthAccuracy;
        public double SpringbackAccuracy;
        public double MomentArmLm;

        /// <summary>
        /// Flag telling the consumer whether the figures above hold a computed result.
        /// </summary>
        public bool ResultCanBeCalculated;

    }
}
