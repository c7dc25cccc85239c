/*
 * Describes the steel grades offered for bending and loads them all when a
 * BendCalcSteelGradeAllData is created. Each grade carries a display title, an internal and a
 * group name, lists of bending recommendations and reference bending tests, and default, minimum
 * and maximum thickness in paired metric and imperial fields. Each recommendation gives minimum
 * ratios tied to a thickness range in millimetres and inches.
 */
using SELROZA.BendCalc.BendCalc.DataLoader;
using System.Collections.Generic;

namespace SELROZA.BendCalc.BendCalc.Data
{
    public class BendCalcSteelGradeAllData
    {
        //All fixed values are based on excel.

        public List<BendCalcSteelGrade> DataFromExcel = new List<BendCalcSteelGrade>();

        public BendCalcSteelGradeAllData()
        {
            // Runs the loader synchronously in the constructor, replacing the empty list from the
            // field initialiser, so every new instance loads the data again.
            DataFromExcel = SteelGradeDataLoader.LoadSteelGradeData();
        }
    }

    public class BendCalcSteelGrade
    {
        public string SteelGradeTitle;
        public string InternalName; //No prefix, not displayed. Original title just in case.
        public string GroupName;

        public List<BendingRecommendation> BendingRecommendations;
        public List<BendCalcReferenceBending> ReferenceBendingTests;
        public double ThicknessDefault;
        public double ThicknessDefaultImperial;
        public double ThicknessMax;
        public double ThicknessMaxImperial;
        public double ThicknessMin;
        public double ThicknessMinImperial;
    }


    public class BendingRecommendation
    {
        public double AlongRollingDirectionMinimum_R_t;
        public double TransverseRollingDirectionMinimum_R_t;
        public double DieOpeningWidthMinimum_W_t;

        public double ThicknessGreaterThan_t_mm;

        public double ThicknessLessOrEqualTo_t_mm;

        public double ThicknessGreaterThan_t_inch;
        public double ThicknessLessOrEqualTo_t_inch;
    }
}
