/*
 * Turns a chosen steel grade, or a typed material thickness, into recommended tooling values for a
 * bend calculation and writes them into the shared current calculation. NewCalculationInit loads
 * the default set for the active unit into the single shared instance. SteelGradeChanged then
 * derives thickness, punch radius, die width, die entry radius and die depth from the grade's
 * bending recommendation table. SteelThicknessChanged re-derives only punch radius, die width and
 * entry radius for a new thickness. Both handlers dereference DefaultValues, so
 * NewCalculationInit, or the public setter, must have filled it for the current unit before either
 * is called.
 */
using SELROZA.BendCalc.BendCalc.Data;
using SELROZA.BendCalc.BendCalc.DataLoader;
using SELROZA.BendCalc.Models;
using SELROZA.BendCalc.SharedState;
using System;
using System.Linq;

namespace SELROZA.BendCalc.BendCalc.BL
{
    /// <summary>
    /// The private constructor means only the static Instance can exist, so the methods' use of
    /// Instance refers to the same object as this.
    /// </summary>
    public class DefaultValueHelper
    {
        public static DefaultValueHelper Instance { get; } = new DefaultValueHelper();
        /// <summary>
        /// Holds the active unit's defaults; both change handlers overwrite the recommended values
        /// in it, and SteelGradeChanged also overwrites the thickness increment.
        /// </summary>
        public BendCalcDefaults DefaultValues { get; set; }

        private DefaultValueHelper() { }
        /// <summary>
        /// Picks metric or imperial defaults from the current calculation's unit; after a unit
        /// switch this must run again, because the handlers reload only the thickness increment
        /// from the loader.
        /// </summary>
        public void NewCalculationInit()
        {
            Instance.DefaultValues = LocalState.Instance.CurrentCalculation.MeasurementUnitType == Unit.Metric ? DefaultDataLoader.LoadMetricDefaults() : DefaultDataLoader.LoadImperialDefaults();
        }

        public void SteelGradeChanged()
        {
            // Without a grade there is no recommendation table to read, so defaults and inputs are
            // left as they were.
            if (LocalState.Instance.CurrentCalculation.InputForBendCalculation.SteelGrade == null)
                return;

            // The starting thickness comes from the grade, in the field matching the unit; every
            // derived value below is a multiple of it.
            var recommendedSteelThickness = (LocalState.Instance.CurrentCalculation.MeasurementUnitType == Unit.Metric) ? LocalState.Instance.CurrentCalculation.InputForBendCalculation.SteelGrade.ThicknessDefault : LocalState.Instance.CurrentCalculation.InputForBendCalculation.SteelGrade.ThicknessDefaultImperial;
            double punchRadius;

            if (LocalState.Instance.CurrentCalculation.MeasurementUnitType == Unit.Metric)
            {
                if (LocalState.Instance.CurrentCalculation.InputForBendCalculation.BendDirection == BendCalcBendDirection.Transverse_T)
                {
                    // Takes the first recommendation row whose band contains the thickness, with
                    // an exclusive lower bound and an inclusive upper bound, so a thickness equal
                    // to a lower bound belongs to the band below. First throws
                    // InvalidOperationException if no row matches. Transverse bends use the
                    // transverse R/t factor and all others the along-rolling factor; e.g. factor
                    // 1.5 at 6 mm gives a 9 mm radius.
                    punchRadius = LocalState.Instance.CurrentCalculation.InputForBendCalculation.SteelGrade.BendingRecommendations.First(x => recommendedSteelThickness > x.ThicknessGreaterThan_t_mm && recommendedSteelThickness <= x.ThicknessLessOrEqualTo_t_mm).TransverseRollingDirectionMinimum_R_t * recommendedSteelThickness;
                }
                else
                {
                    punchRadius = LocalState.Instance.CurrentCalculation.InputForBendCalculation.SteelGrade.BendingRecommendations.First(x => recommendedSteelThickness > x.ThicknessGreaterThan_t_mm && recommendedSteelThickness <= x.ThicknessLessOrEqualTo_t_mm).AlongRollingDirectionMinimum_R_t * recommendedSteelThickness;
                }
            }
            else
            {
                if (LocalState.Instance.CurrentCalculation.InputForBendCalculation.BendDirection == BendCalcBendDirection.Transverse_T)
                {
                    // Same band lookup, but against the inch limits because the thickness here is
                    // in inches.
                    punchRadius = LocalState.Instance.CurrentCalculation.InputForBendCalculation.SteelGrade.BendingRecommendations.First(x => recommendedSteelThickness > x.ThicknessGreaterThan_t_inch && recommendedSteelThickness <= x.ThicknessLessOrEqualTo_t_inch).TransverseRollingDirectionMinimum_R_t * recommendedSteelThickness;
                }
                else
                {
                    punchRadius = LocalState.Instance.CurrentCalculation.InputForBendCalculation.SteelGrade.BendingRecommendations.First(x => recommendedSteelThickness > x.ThicknessGreaterThan_t_inch && recommendedSteelThickness <= x.ThicknessLessOrEqualTo_t_inch).AlongRollingDirectionMinimum_R_t * recommendedSteelThickness;
                }
            }

            

            double dieWidth;

            if (LocalState.Instance.CurrentCalculation.MeasurementUnitType == Unit.Metric)
            {
                // Uses the same band row as the punch radius; the W/t factor times thickness gives
                // the opening, e.g. factor 8 at 6 mm gives 48 mm.
                dieWidth = LocalState.Instance.CurrentCalculation.InputForBendCalculation.SteelGrade.BendingRecommendations.First(x => recommendedSteelThickness > x.ThicknessGreaterThan_t_mm && recommendedSteelThickness <= x.ThicknessLessOrEqualTo_t_mm).DieOpeningWidthMinimum_W_t * recommendedSteelThickness;
            }
            else
            {
                dieWidth = LocalState.Instance.CurrentCalculation.InputForBendCalculation.SteelGrade.BendingRecommendations.First(x => recommendedSteelThickness > x.ThicknessGreaterThan_t_inch && recommendedSteelThickness <= x.ThicknessLessOrEqualTo_t_inch).DieOpeningWidthMinimum_W_t * recommendedSteelThickness;
            }   


            // Half the thickness, e.g. 6 mm gives 3 mm.
            double dieEntryRadius = recommendedSteelThickness / 2;
            // Depth is derived from the still unrounded width, e.g. 48 gives 33.6.
            double dieDepth = dieWidth * 0.7; //based on "Check general recommendation.docx"

            // Metric values above 3 are rounded to whole millimetres, while values up to 3 keep
            // their fraction; imperial values are never rounded. Math.Round without a mode rounds
            // halves to even, so 4.5 becomes 4 and 3.5 becomes 4. In the example, depth 33.6
            // becomes 34 and the 3 mm entry radius stays 3.
            if(LocalState.Instance.CurrentCalculation.MeasurementUnitType == Unit.Metric && dieDepth > 3) dieDepth = Math.Round(dieDepth, 0);
            if (LocalState.Instance.CurrentCalculation.MeasurementUnitType == Unit.Metric && dieEntryRadius > 3) dieEntryRadius = Math.Round(dieEntryRadius, 0);
            if (LocalState.Instance.CurrentCalculation.MeasurementUnitType == Unit.Metric && dieWidth > 3) dieWidth = Math.Round(dieWidth, 0);
            if (LocalState.Instance.CurrentCalculation.MeasurementUnitType == Unit.Metric && punchRadius > 3) punchRadius = Math.Round(punchRadius, 0);

            // Each grade starts from the unit's own thickness increment.
            Instance.DefaultValues.Increment.SteelThickness = (LocalState.Instance.CurrentCalculation.MeasurementUnitType == Unit.Metric ? DefaultDataLoader.LoadMetricDefaults() : DefaultDataLoader.LoadImperialDefaults()).Increment.SteelThickness;
            //if thickness < 3 mm -> use a ten times finer thickness increment
            if (LocalState.Instance.CurrentCalculation.MeasurementUnitType == Unit.Metric && LocalState.Instance.CurrentCalculation.InputForBendCalculation.SteelGrade.ThicknessMax < 3)
            {
                // The base increment was reloaded just above, so each grade change divides the
                // unit's own increment once instead of compounding earlier divisions. Grades whose
                // maximum thickness is under 3 mm get a step ten times finer.
                Instance.DefaultValues.Increment.SteelThickness = Instance.DefaultValues.Increment.SteelThickness / 10;
            }
            else if (LocalState.Instance.CurrentCalculation.MeasurementUnitType == Unit.Imperial && LocalState.Instance.CurrentCalculation.InputForBendCalculation.SteelGrade.ThicknessMaxImperial < 0.12) //0.1181 inch is exactly 3mm, so 0.12 is used as the limit
            {
                Instance.DefaultValues.Increment.SteelThickness = Instance.DefaultValues.Increment.SteelThickness / 10;
            }

            // Stored first as recommended defaults and then copied into the calculation inputs,
            // which replaces anything the user had entered. The _Unitmm fields receive values in
            // whichever unit is active, inches included.
            Instance.DefaultValues.RecommendedDefault.DieDepth = dieDepth;
            Instance.DefaultValues.RecommendedDefault.DieEntryRadius = dieEntryRadius;
            Instance.DefaultValues.RecommendedDefault.DieWidth = dieWidth;
            Instance.DefaultValues.RecommendedDefault.PunchRadius = punchRadius;
            Instance.DefaultValues.RecommendedDefault.SteelThickness = recommendedSteelThickness;

            LocalState.Instance.CurrentCalculation.InputForBendCalculation.DieDepth_D_Unitmm = Instance.DefaultValues.RecommendedDefault.DieDepth;
            LocalState.Instance.CurrentCalculation.InputForBendCalculation.DieRadius_Rd_Unitmm = Instance.DefaultValues.RecommendedDefault.DieEntryRadius;
            LocalState.Instance.CurrentCalculation.InputForBendCalculation.DieWidth_W_Unitmm = Instance.DefaultValues.RecommendedDefault.DieWidth;
            LocalState.Instance.CurrentCalculation.InputForBendCalculation.PunchRadius_Rk_Unitmm = Instance.DefaultValues.RecommendedDefault.PunchRadius;
            LocalState.Instance.CurrentCalculation.InputForBendCalculation.MaterialThickness_t_Unitmm = Instance.DefaultValues.RecommendedDefault.SteelThickness;

            
        }

        /// <summary>
        /// Unlike SteelGradeChanged, this handler keeps the recommended thickness and the
        /// increment. It returns without changes when no band contains the typed thickness.
        /// </summary>
        public void SteelThicknessChanged() //recompute punchRadius, dieWidth, dieEntryRadius (no dieDepth)
        {
            var currentThicknessInput = LocalState.Instance.CurrentCalculation.InputForBendCalculation.MaterialThickness_t_Unitmm;
            // List.Find returns null instead of throwing when no row matches, which allows the
            // early return below. The millimetre lookup always runs first and is replaced by the
            // inch lookup in imperial mode.
            var bendingRec = LocalState.Instance.CurrentCalculation.InputForBendCalculation.SteelGrade.BendingRecommendations.Find(x => currentThicknessInput > x.ThicknessGreaterThan_t_mm && currentThicknessInput <= x.ThicknessLessOrEqualTo_t_mm);

            if (LocalState.Instance.CurrentCalculation.MeasurementUnitType == Unit.Imperial)
            {
                bendingRec = LocalState.Instance.CurrentCalculation.InputForBendCalculation.SteelGrade.BendingRecommendations.Find(x => currentThicknessInput > x.ThicknessGreaterThan_t_inch && currentThicknessInput <= x.ThicknessLessOrEqualTo_t_inch);
            }

            // An out-of-range thickness leaves the previous punch and die values in place.
            if (bendingRec == null)
            {
                //he typed a bigger thickness than the given shape supports
                return;
            }


            //PUNCH RADIUS   
            double punchRadius;

            if (LocalState.Instance.CurrentCalculation.MeasurementUnitType == Unit.Metric)
            {
                if (LocalState.Instance.CurrentCalculation.InputForBendCalculation.BendDirection == BendCalcBendDirection.Transverse_T)
                {
                    // Find and First scan the list in the same order with the same band test, so
                    // this returns the row already held in bendingRec and cannot throw once Find
                    // has succeeded.
                    punchRadius = LocalState.Instance.CurrentCalculation.InputForBendCalculation.SteelGrade.BendingRecommendations.First(x => currentThicknessInput > x.ThicknessGreaterThan_t_mm && currentThicknessInput <= x.ThicknessLessOrEqualTo_t_mm).TransverseRollingDirectionMinimum_R_t * currentThicknessInput;
                }
                else
                {
                    punchRadius = LocalState.Instance.CurrentCalculation.InputForBendCalculation.SteelGrade.BendingRecommendations.First(x => currentThicknessInput > x.ThicknessGreaterThan_t_mm && currentThicknessInput <= x.ThicknessLessOrEqualTo_t_mm).AlongRollingDirectionMinimum_R_t * currentThicknessInput;
                }
            }
            else
            {
                if (LocalState.Instance.CurrentCalculation.InputForBendCalculation.BendDirection == BendCalcBendDirection.Transverse_T)
                {
                    punchRadius = LocalState.Instance.CurrentCalculation.InputForBendCalculation.SteelGrade.BendingRecommendations.First(x => currentThicknessInput > x.ThicknessGreaterThan_t_inch && currentThicknessInput <= x.ThicknessLessOrEqualTo_t_inch).TransverseRollingDirectionMinimum_R_t * currentThicknessInput;
                }
                else
                {
                    punchRadius = LocalState.Instance.CurrentCalculation.InputForBendCalculation.SteelGrade.BendingRecommendations.First(x => currentThicknessInput > x.ThicknessGreaterThan_t_inch && currentThicknessInput <= x.ThicknessLessOrEqualTo_t_inch).AlongRollingDirectionMinimum_R_t * currentThicknessInput;
                }
            }



            // For a typed 6 mm thickness with W/t factor 8, the width is 48 mm and the entry
            // radius is 3 mm.
            double dieWidth = bendingRec.DieOpeningWidthMinimum_W_t * currentThicknessInput;
            double dieEntryRadius = currentThicknessInput / 2;        

            // Same rounding rule as in SteelGradeChanged: metric values above 3 become whole
            // numbers, and imperial values stay as computed.
            if (LocalState.Instance.CurrentCalculation.MeasurementUnitType == Unit.Metric && dieEntryRadius > 3) dieEntryRadius = Math.Round(dieEntryRadius, 0);
            if (LocalState.Instance.CurrentCalculation.MeasurementUnitType == Unit.Metric && dieWidth > 3) dieWidth = Math.Round(dieWidth, 0);
            if (LocalState.Instance.CurrentCalculation.MeasurementUnitType == Unit.Metric && punchRadius > 3) punchRadius = Math.Round(punchRadius, 0);

            Instance.DefaultValues.RecommendedDefault.DieEntryRadius = dieEntryRadius;
            Instance.DefaultValues.RecommendedDefault.DieWidth = dieWidth;
            Instance.DefaultValues.RecommendedDefault.PunchRadius = punchRadius;


            // Only these three inputs are overwritten; the typed thickness and the current die
            // depth are kept.
            LocalState.Instance.CurrentCalculation.InputForBendCalculation.DieRadius_Rd_Unitmm = Instance.DefaultValues.RecommendedDefault.DieEntryRadius;
            LocalState.Instance.CurrentCalculation.InputForBendCalculation.DieWidth_W_Unitmm = Instance.DefaultValues.RecommendedDefault.DieWidth;
            LocalState.Instance.CurrentCalculation.InputForBendCalculation.PunchRadius_Rk_Unitmm = Instance.DefaultValues.RecommendedDefault.PunchRadius;
        }

    }
}
