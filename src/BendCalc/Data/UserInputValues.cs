using SELROZA.BendCalc.ErrorHandling;
using SELROZA.BendCalc.Models;
using System.Resources;

namespace SELROZA.BendCalc.BendCalc.Data
{
    //Provide all the values that the user should provide.
    //The other case is that one variable is calculated, depending on another 4 variables, these are offered in last element of the array.
    //The values should be controlled with increment values too on Android. Do not mix this with the UI data. Work on principles.
    public class UserInputValues
    {
        /// <summary>
        /// The _Unitmm fields hold millimetres.
        /// </summary>
        public double DieRadius_Rd_Unitmm;
        public double PunchRadius_Rk_Unitmm;
        public double MaterialThickness_t_Unitmm;
        public double DieWidth_W_Unitmm;
        public double DieDepth_D_Unitmm;
        public double LengthOfBend_B_Unitmm;
        public BendCalcBendDirection BendDirection;
        public double TargetBendingAngle;
        /// <summary>
        /// DieAngle and DieDepth are simulation values separate from the measured die geometry
        /// above.
        /// </summary>
        public double DieAngle; //This is for simulation values
        public double DieDepth; //Same
        public string SteelBrand;
        /// <summary>
        /// The full grade object, including its recommendations and reference tests.
        /// </summary>
        public BendCalcSteelGrade SteelGrade;
        public BendCalcDieType DieType;
        /// <summary>
        /// Input and result units are set separately, so one may differ from the other.
        /// </summary>
        public Unit UnitSystemOfInputValues;
        public Unit UnitSystemForReturningResults;
    }
}
