/*
 * Holds S1 and F1 with an angle in degrees and radians and further values from one first-stage
 * loop pass.
 */
namespace SELROZA.BendCalc.BendCalc.Data
{
    public class Beta1LoopResult
    {
        public double Beta1_S1;

        public double Beta1_F1;

        public double Beta1_b_degr;

        public double Beta1_B_radian;

        public double Beta1_Lm1;

        public double Beta1_Le1;

        public double Beta1_M1;
    }
}
