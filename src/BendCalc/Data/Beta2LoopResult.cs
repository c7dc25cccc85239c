/*
 * Holds the values of one second-stage loop pass. These are angles in both degrees and radians,
 * plain and True variants, forces, lengths and integral terms, then the angle error, punch and
 * overbend terms, a least-error flag and a punch-depth margin.
 */
namespace SELROZA.BendCalc.BendCalc.Data
{
    public class Beta2LoopResult
    {
        public double Beta2_b_degr;

        public double Beta2_b_radian;

        public double Beta2_Lm2;

        public double Beta2_M2;

        public double Beta2_LN2;

        public double Beta2_M2R;

        public double BetaC2_degr;
        public double BetaC2_radian;
        public double beta2_F2my01;
        public double beta2_F2my02;
        public double Beta2_F2;
        public double Beta2SB_degr;
        public double Beta2SB_radian;
        /// <summary>
        /// True variants sit beside the plain Beta2 and BetaC2 angles, each again in degrees and
        /// radians.
        /// </summary>
        public double Beta2True_degr;
        public double Beta2True_radian;
        public double BetaC2True_degr;
        public double BetaC2True_radian;
        public double S2True;
        public double LN2True;
        public double FlangeLength;
        public double M2RConst;
        public double IntegralForS2_radian;
        public double Integral_VAL;
        public double Beta_s2_VAL_degr;
        public double Beta_s2_VAL_rad;
        public double ResultAngleError;

        //Punch and overbend
        public double Beta2SB_k_degr;
        public double Beta2SB_f_degr;
        public double Beta2SB_FX2;
        public double Beta2SB_M2plus;
        public bool isLeastErrorBendingAngle;
        public double PunchDepthErrorMargin;

    }
}
