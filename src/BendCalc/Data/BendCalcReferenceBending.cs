using SELROZA.BendCalc.BendCalc.DataLoader;
using SELROZA.BendCalc.ErrorHandling;
using SELROZA.BendCalc.Extensions;
using System.Collections.Generic;

namespace SELROZA.BendCalc.BendCalc.Data
{
    //Fixed data loaded from excel-files at start from Resources-folder

    //This class represents all reference bending experiments for this application
    //All reference bending tests should have the same dieWidth, do not mix reference materials or such

    public class BendCalcReferenceBending
    {
        /// <summary>
        /// Kept apart from the fixed test data below.
        /// </summary>
        public double calculatedCompensationFactor;

        //Independent variables
        public double ReferenceDieRadius_Rd_Unitmm;
        /// <summary>
        /// Geometry of the reference test in millimetres. Tests in one set must share the die
        /// width, per the note above.
        /// </summary>
        public double ReferencePunchRadius_Rk_Unitmm;
        public double ReferenceMaterialThickness_t_Unitmm;
        public double ReferenceDieWidth_W_Unitmm;
        public double ReferenceLengthOfBend_B_Unitmm;

        /// <summary>
        /// Thickness range this reference set covers.
        /// </summary>
        public double ReferenceThicknessRangeMin;
        public double ReferenceThichnessRangeMax;

        public BendCalcFactorVsInput FactorVsInput;
        /// <summary>
        /// Measured pairs of force and knife movement from the reference test.
        /// </summary>
        public List<BendCalcReferenceBendingRow> Reference_FvsS_BendingTestTable = new List<BendCalcReferenceBendingRow>();

        //Display-only variables
        public string ReferenceGradeName;
        public string ReferenceGradeBatchId;
    }
    public class BendCalcReferenceBendingRow
    {
        //F == T_1 where you want to calculate/interpolate T_2 by knife movement, which is x axis or S_1 (measured value)
        public double Force_F_UnitN;
        /// <summary>
        /// Millimetres; force in the row above is in newtons.
        /// </summary>
        public double KnifeMovement_S_Unitmm;
    }
}
