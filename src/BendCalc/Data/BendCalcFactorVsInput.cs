/*
 * Holds a table of rows, each pairing a thickness in millimetres with a longitudinal and a
 * transverse factor.
 */
using System.Collections.Generic;

namespace SELROZA.BendCalc.BendCalc.Data
{
    public class BendCalcFactorVsInput
    {
        public List<BendCalcFactorVsInputRow> TestTable = new List<BendCalcFactorVsInputRow>();
    }
    public class BendCalcFactorVsInputRow
    {
        public int Index;

        public double Thickness_t_Unitmm;

        public double FactorLongitudinal_L;

        public double FactorTransverse_T;
    }
}
