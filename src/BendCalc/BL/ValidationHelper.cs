/*
 * Checks the bend input held in LocalState.Instance.CurrentCalculation and supplies minimum and
 * maximum limits for the input fields. Each IsValid method starts at AllOK and runs its checks in
 * order. Every match overwrites Type and ValidationMessage, so the last matching check decides the
 * outcome. Messages come from TranslatorBendCalc by key. Most checks compare fields against
 * multiples of the material thickness, so they hold in either unit system. With no steel grade
 * selected, the Limit methods fall back to 0 and 99999999. Otherwise they return fixed bounds
 * chosen by MeasurementUnitType, some lowered to recommended defaults from DefaultValueHelper.
 */
using System;
using SELROZA.BendCalc.BendCalc.Data;
using SELROZA.BendCalc.SharedState;
using SELROZA.BendCalc.Models;
using SELROZA.BendCalc.Translations;

namespace SELROZA.BendCalc.BendCalc.BL
{
    public static class ValidationHelper
    {
        /// <summary>
        /// Depends on the previous run: with no stored result, or one that could not be calculated,
        /// it returns AllOK without checking anything.
        /// </summary>
        public static BendcalcValidation IsValidTargetBendingAngle()
        {
            BendcalcValidation targetBendingAngleValidation = new BendcalcValidation();
            targetBendingAngleValidation.Type = ValidationType.AllOK;
            if (LocalState.Instance.CurrentCalculation.Result != null && LocalState.Instance.CurrentCalculation.Result.ResultCanBeCalculated == true)
            {
                if (LocalState.Instance.CurrentCalculation.InputForBendCalculation.DieType == BendCalcDieType.Ordinary)
                {
                    // For ordinary dies the die depth must clear the stroke S2 plus thickness, and
                    // the warning adds a margin of 10% of S2. With S2 = 20 and t = 5, gap is 2 and
                    // s2PlusThickness is 25: depth 26 warns (below 27) and depth 24 is an error.
                    double gap = LocalState.Instance.CurrentCalculation.Result.S2_at_StrokeStop_Unitmm * 0.1;
                    double s2PlusThickness = LocalState.Instance.CurrentCalculation.Result.S2_at_StrokeStop_Unitmm + LocalState.Instance.CurrentCalculation.InputForBendCalculation.MaterialThickness_t_Unitmm;
                    if (LocalState.Instance.CurrentCalculation.InputForBendCalculation.DieDepth_D_Unitmm < s2PlusThickness + gap)
                    {
                        targetBendingAngleValidation.Type = ValidationType.WarningMin;
                        targetBendingAngleValidation.ValidationMessage = TranslatorBendCalc.Instance.Translate("TargetBendingAngleWarningRiskOfBottomingTheTool");
                    }
                    // A moment arm MomentArmLm below 1.5 × t, e.g. under 7.5 for t = 5, overrides
                    // the depth warning with the too-tight-die-width error.
                    if (LocalState.Instance.CurrentCalculation.Result != null && LocalState.Instance.CurrentCalculation.Result.MomentArmLm < (LocalState.Instance.CurrentCalculation.InputForBendCalculation.MaterialThickness_t_Unitmm * 1.5))
                    {
                        targetBendingAngleValidation.Type = ValidationType.ErrorMin;
                        targetBendingAngleValidation.ValidationMessage = TranslatorBendCalc.Instance.Translate("TargetBendingAngleWarningTooTightDieWidth");
                    }
                    // Checked last, so the bottoming error wins over the moment-arm error when
                    // both hold.
                    if (LocalState.Instance.CurrentCalculation.InputForBendCalculation.DieDepth_D_Unitmm < s2PlusThickness)
                    {

                        targetBendingAngleValidation.Type = ValidationType.ErrorMin;
                        targetBendingAngleValidation.ValidationMessage = TranslatorBendCalc.Instance.Translate("TargetBendingAngleErrorBottomingTheTool");
                    }
                }
                else
                {
                    // The 4° margin gives the warning and the 2° margin gives the error. With a die
                    // angle of 88°, a bend angle of 91° gives the warning (91 − 4 < 88) and 89° gives
                    // the error.
                    double BendingToolBottomingErrorAngle = 2;
                    double BendingToolBottomingWarningAngle = 4;
                    // Other die types compare the predicted bend angle BendingTo_o2_Unitdegr with
                    // the die angle instead of comparing depths.
                    if (LocalState.Instance.CurrentCalculation.Result.BendingTo_o2_Unitdegr - BendingToolBottomingWarningAngle < LocalState.Instance.CurrentCalculation.InputForBendCalculation.DieAngle)
                    {
                        targetBendingAngleValidation.Type = ValidationType.WarningMin;
                        targetBendingAngleValidation.ValidationMessage = TranslatorBendCalc.Instance.Translate("TargetBendingAngleWarningRiskOfBottomingTheTool");
                    }

                    // The 2° margin is tighter than the 4° one, so any angle failing here has
                    // already set the warning, which this error then replaces.
                    if (LocalState.Instance.CurrentCalculation.Result.BendingTo_o2_Unitdegr - BendingToolBottomingErrorAngle < LocalState.Instance.CurrentCalculation.InputForBendCalculation.DieAngle)
                    {
                        targetBendingAngleValidation.Type = ValidationType.ErrorMin;
                        targetBendingAngleValidation.ValidationMessage = TranslatorBendCalc.Instance.Translate("TargetBendingAngleErrorBottomingTheTool");
                    }
                }
            }

            return targetBendingAngleValidation;
        }

        /// <summary>
        /// Like IsValidOpeningAngleVdie and IsValidDieDepth, this checks nothing and returns AllOK
        /// with no message.
        /// </summary>
        public static BendcalcValidation IsValidBendLength()
        {
            BendcalcValidation bendLengthValidation = new BendcalcValidation();
            bendLengthValidation.Type = ValidationType.AllOK;

            return bendLengthValidation;
        }
        /// <summary>
        /// Parameterless overload, separate from DieAngleLimit(ValidationType), which returns a
        /// limit value.
        /// </summary>
        public static BendcalcValidation DieAngleLimit()
        {
            BendcalcValidation dieAngleLimitValidation = new BendcalcValidation();
            dieAngleLimitValidation.Type = ValidationType.AllOK;

            return dieAngleLimitValidation;
        }

        /// <summary>
        /// Thresholds are multiples of thickness t. With t = 4: W above 100 warns too wide, below
        /// 40 warns the force may be underestimated, and below 24 is an error that replaces the
        /// narrow warning.
        /// </summary>
        public static BendcalcValidation IsValidDieWidth()
        {
            BendcalcValidation dieWidthValidation = new BendcalcValidation();
            dieWidthValidation.Type = ValidationType.AllOK;

            if(LocalState.Instance.CurrentCalculation.InputForBendCalculation.DieWidth_W_Unitmm > 25 * LocalState.Instance.CurrentCalculation.InputForBendCalculation.MaterialThickness_t_Unitmm)
            {
                dieWidthValidation.Type = ValidationType.WarningMax;
                dieWidthValidation.ValidationMessage = TranslatorBendCalc.Instance.Translate("DieWidthWarningTooWide");
            }
            if(LocalState.Instance.CurrentCalculation.InputForBendCalculation.DieWidth_W_Unitmm < 10 * LocalState.Instance.CurrentCalculation.InputForBendCalculation.MaterialThickness_t_Unitmm)
            {
                dieWidthValidation.Type = ValidationType.WarningMin;
                dieWidthValidation.ValidationMessage = TranslatorBendCalc.Instance.Translate("DieWidthWarningForceMayBeUnderestimated");
            }
            if(LocalState.Instance.CurrentCalculation.InputForBendCalculation.DieWidth_W_Unitmm < 6 * LocalState.Instance.CurrentCalculation.InputForBendCalculation.MaterialThickness_t_Unitmm)
            {
                dieWidthValidation.Type = ValidationType.ErrorMin;
                dieWidthValidation.ValidationMessage = TranslatorBendCalc.Instance.Translate("DieWidthErrorTooTight");
            }
            // Clearance test shared with the die entry radius and punch radius checks: W − 2(Rd −
            // Rk) − 2.5t must not be negative. With W = 30, Rd = 8, Rk = 2, t = 4 it is 30 − 12 −
            // 10 = 8, which passes; W = 20 gives −2, an error.
            if(LocalState.Instance.CurrentCalculation.InputForBendCalculation.DieWidth_W_Unitmm - 2 * (LocalState.Instance.CurrentCalculation.InputForBendCalculation.DieRadius_Rd_Unitmm - LocalState.Instance.CurrentCalculation.InputForBendCalculation.PunchRadius_Rk_Unitmm) - 2.5 * LocalState.Instance.CurrentCalculation.InputForBendCalculation.MaterialThickness_t_Unitmm < 0)
            {
                dieWidthValidation.Type = ValidationType.ErrorMin;
                dieWidthValidation.ValidationMessage = TranslatorBendCalc.Instance.Translate("DieWidthErrorTooTightRiskOfCoining");
            }

            return dieWidthValidation;
        }
        public static BendcalcValidation IsValidOpeningAngleVdie()
        {
            BendcalcValidation openingAngleVdieValidation = new BendcalcValidation();
            openingAngleVdieValidation.Type = ValidationType.AllOK;

            return openingAngleVdieValidation;
        }
        public static BendcalcValidation IsValidDieDepth()
        {
            BendcalcValidation dieDepthValidation = new BendcalcValidation();
            dieDepthValidation.Type = ValidationType.AllOK;

            return dieDepthValidation;
        }
        /// <summary>
        /// Warns when the die entry radius Rd is below half the thickness, e.g. under 3 for t = 6.
        /// </summary>
        public static BendcalcValidation IsValidDieEntryRadius()  
        {
            BendcalcValidation dieEntryRadiusValidation = new BendcalcValidation();
            dieEntryRadiusValidation.Type = ValidationType.AllOK;

            if(LocalState.Instance.CurrentCalculation.InputForBendCalculation.DieRadius_Rd_Unitmm < 0.5 * LocalState.Instance.CurrentCalculation.InputForBendCalculation.MaterialThickness_t_Unitmm)
            {
                dieEntryRadiusValidation.Type = ValidationType.WarningMin;
                dieEntryRadiusValidation.ValidationMessage = TranslatorBendCalc.Instance.Translate("DieEntryRadiushWarningCouldBeToSmall");
            }
            // Same clearance formula as the die width check, reported with its own message key and
            // overriding the radius warning.
            if(LocalState.Instance.CurrentCalculation.InputForBendCalculation.DieWidth_W_Unitmm - 2 * (LocalState.Instance.CurrentCalculation.InputForBendCalculation.DieRadius_Rd_Unitmm - LocalState.Instance.CurrentCalculation.InputForBendCalculation.PunchRadius_Rk_Unitmm) - 2.5 * LocalState.Instance.CurrentCalculation.InputForBendCalculation.MaterialThickness_t_Unitmm < 0)
            {
                dieEntryRadiusValidation.Type = ValidationType.ErrorMin;
                dieEntryRadiusValidation.ValidationMessage = TranslatorBendCalc.Instance.Translate("DieEntryRadiusErrorMaterialTooThickForDie");
            }

            return dieEntryRadiusValidation;
        }
        /// <summary>
        /// Warns when Rk is below the recommended default punch radius from DefaultValueHelper.
        /// </summary>
        public static BendcalcValidation IsValidPunchRadius()
        {
            BendcalcValidation punchRadiusValidation = new BendcalcValidation();
            punchRadiusValidation.Type = ValidationType.AllOK;

            if(LocalState.Instance.CurrentCalculation.InputForBendCalculation.PunchRadius_Rk_Unitmm < DefaultValueHelper.Instance.DefaultValues.RecommendedDefault.PunchRadius)
            {
                punchRadiusValidation.Type = ValidationType.WarningMin;
                punchRadiusValidation.ValidationMessage = TranslatorBendCalc.Instance.Translate("PunchRadiusWarningSmallerThanRecommended");
            }
            // With t = 6, an Rk below 3 is an error, replacing the recommended-default warning.
            if(LocalState.Instance.CurrentCalculation.InputForBendCalculation.PunchRadius_Rk_Unitmm < 0.5 * LocalState.Instance.CurrentCalculation.InputForBendCalculation.MaterialThickness_t_Unitmm)
            {
                punchRadiusValidation.Type = ValidationType.ErrorMin;
                punchRadiusValidation.ValidationMessage = TranslatorBendCalc.Instance.Translate("PunchRadiusErrorTooSmall");
            }
            // Checked last, so this clearance message replaces the too-small error when both hold.
            if(LocalState.Instance.CurrentCalculation.InputForBendCalculation.DieWidth_W_Unitmm - 2 * (LocalState.Instance.CurrentCalculation.InputForBendCalculation.DieRadius_Rd_Unitmm - LocalState.Instance.CurrentCalculation.InputForBendCalculation.PunchRadius_Rk_Unitmm) - 2.5 * LocalState.Instance.CurrentCalculation.InputForBendCalculation.MaterialThickness_t_Unitmm < 0)
            {
                punchRadiusValidation.Type = ValidationType.ErrorMin;
                punchRadiusValidation.ValidationMessage = TranslatorBendCalc.Instance.Translate("PunchRadiusErrorTooLargeForDie");
            }
            
                
            return punchRadiusValidation;
        }

        /// <summary>
        /// Opening angle bounds in degrees are 45 to 179 once a steel grade is selected; any limit
        /// type other than ErrorMax gets the lower bound.
        /// </summary>
        public static double OpeningAngleLimit(ValidationType limitType)
        {
            if (DefaultMinMaxNoSteelGradeSelected(limitType) >= 0)
            {
                return DefaultMinMaxNoSteelGradeSelected(limitType);
            }
            if (limitType == ValidationType.ErrorMax)
            {
                return 179;
            }
            else
            {
                return 45;
            }
        }

        /// <summary>
        /// Thickness bounds come from the selected steel grade: the imperial or metric fields,
        /// chosen by MeasurementUnitType rather than by the input's own unit field.
        /// </summary>
        public static double SteelThicknessLimit(ValidationType limitType)
        {
            if (DefaultMinMaxNoSteelGradeSelected(limitType) >= 0)
            {
                return DefaultMinMaxNoSteelGradeSelected(limitType);
            }
            if (limitType == ValidationType.ErrorMax)
            {
                // Any limit type other than ErrorMax returns the grade's minimum thickness.
                if (LocalState.Instance.CurrentCalculation.MeasurementUnitType == Unit.Imperial)
                {
                    return LocalState.Instance.CurrentCalculation.InputForBendCalculation.SteelGrade.ThicknessMaxImperial;
                }
                else
                {
                    return LocalState.Instance.CurrentCalculation.InputForBendCalculation.SteelGrade.ThicknessMax;
                }
            }
            else
            {
                if (LocalState.Instance.CurrentCalculation.MeasurementUnitType == Unit.Imperial)
                {
                    return LocalState.Instance.CurrentCalculation.InputForBendCalculation.SteelGrade.ThicknessMinImperial;
                }
                else
                {
                    return LocalState.Instance.CurrentCalculation.InputForBendCalculation.SteelGrade.ThicknessMin;
                }
            }
            

        }

        /// <summary>
        /// Same 45 to 179 degree bounds as OpeningAngleLimit.
        /// </summary>
        public static double DieAngleLimit(ValidationType limitType)
        {
            if (DefaultMinMaxNoSteelGradeSelected(limitType) >= 0)
            {
                return DefaultMinMaxNoSteelGradeSelected(limitType);
            }
            if (limitType == ValidationType.ErrorMax)
            {
                return 179;
            }
            else
            {
                return 45;
            }
        }

        /// <summary>
        /// Max is 300 metric or 12 imperial. Min starts at 1 or 0.0625 and drops to the recommended
        /// default punch radius when that is smaller, e.g. a default of 0.8 in metric gives 0.8.
        /// </summary>
        public static double PunchRadiusLimit(ValidationType limitType)
        {
            if (DefaultMinMaxNoSteelGradeSelected(limitType) >= 0)
            {
                return DefaultMinMaxNoSteelGradeSelected(limitType);
            }
            if (limitType == ValidationType.ErrorMax)
            {
                return LocalState.Instance.CurrentCalculation.MeasurementUnitType == Unit.Metric ? 300 : 12;
            }
            else
            {
                double min = 1;
                double minImp = 0.0625;

                // Only the branch for the current unit system can lower its start value; the other
                // keeps its constant and is not returned.
                if (LocalState.Instance.CurrentCalculation.MeasurementUnitType == Unit.Metric)
                {
                    if (DefaultValueHelper.Instance.DefaultValues.RecommendedDefault.PunchRadius < min)
                        min = DefaultValueHelper.Instance.DefaultValues.RecommendedDefault.PunchRadius;
                }
                    
                if (LocalState.Instance.CurrentCalculation.MeasurementUnitType == Unit.Imperial)
                {
                    if (DefaultValueHelper.Instance.DefaultValues.RecommendedDefault.PunchRadius < minImp)
                        minImp = DefaultValueHelper.Instance.DefaultValues.RecommendedDefault.PunchRadius;
                }
                  
                    

                // Imperial returns minImp; every other unit returns the metric min.
                if (LocalState.Instance.CurrentCalculation.MeasurementUnitType == Unit.Imperial)
                {
                    return minImp;
                }
                else
                {
                    return min;
                }
            }
        }

        /// <summary>
        /// Max is 6000 metric or 240 imperial; the minimum follows the punch radius scheme, using
        /// the recommended default die width.
        /// </summary>
        public static double DieWidthLimit(ValidationType limitType)
        {
            // With no steel grade the bounds are 0 and 99999999, bypassing the fixed ones below.
            if (DefaultMinMaxNoSteelGradeSelected(limitType) >= 0)
            {
                return DefaultMinMaxNoSteelGradeSelected(limitType);
            }
            if (limitType == ValidationType.ErrorMax)
            {
                return LocalState.Instance.CurrentCalculation.MeasurementUnitType == Unit.Metric ? 6000 : 240;
            }
            else
            {
                double min = 1;
                double minImp = 0.0625;

                if (LocalState.Instance.CurrentCalculation.MeasurementUnitType == Unit.Metric)
                {
                    if (DefaultValueHelper.Instance.DefaultValues.RecommendedDefault.DieWidth < min)
                        min = DefaultValueHelper.Instance.DefaultValues.RecommendedDefault.DieWidth;
                }

                if (LocalState.Instance.CurrentCalculation.MeasurementUnitType == Unit.Imperial)
                {
                    if (DefaultValueHelper.Instance.DefaultValues.RecommendedDefault.DieWidth < minImp)
                        minImp = DefaultValueHelper.Instance.DefaultValues.RecommendedDefault.DieWidth;
                }



                if (LocalState.Instance.CurrentCalculation.MeasurementUnitType == Unit.Imperial)
                {
                    return minImp;
                }
                else
                {
                    return min;
                }
            }
        }

        /// <summary>
        /// Fixed bounds of 1 to 6000 metric and 0.0625 to 240 imperial; no default is applied.
        /// </summary>
        public static double DieDepthLimit(ValidationType limitType)
        {
            if (DefaultMinMaxNoSteelGradeSelected(limitType) >= 0)
            {
                return DefaultMinMaxNoSteelGradeSelected(limitType);
            }
            if (limitType == ValidationType.ErrorMax)
            {
                return LocalState.Instance.CurrentCalculation.MeasurementUnitType == Unit.Metric ? 6000 : 240;
            }
            else
            {
                if (LocalState.Instance.CurrentCalculation.MeasurementUnitType == Unit.Imperial)
                {
                    return 0.0625;
                }
                else
                {
                    return 1;
                }
            }
        }

        public static double BendLengthLimit(ValidationType limitType)
        {
            if (DefaultMinMaxNoSteelGradeSelected(limitType) >= 0)
            {
                return DefaultMinMaxNoSteelGradeSelected(limitType);
            }
            // Min is eight times the material thickness in both unit systems, read in whatever
            // unit it is stored in; t = 3 gives 24. Max is 30000 metric or 1180 imperial.
            double min = LocalState.Instance.CurrentCalculation.InputForBendCalculation.MaterialThickness_t_Unitmm * 8;
            if (limitType == ValidationType.ErrorMax)
            {
                return LocalState.Instance.CurrentCalculation.MeasurementUnitType == Unit.Metric ? 30000 : 1180;
            }
            else
            {
                if (LocalState.Instance.CurrentCalculation.MeasurementUnitType == Unit.Imperial)
                {
                    return min;
                }
                else
                {
                    return min;
                }
            }
        }

        /// <summary>
        /// Max is 50 metric or 2 imperial; the minimum starts at 1 or 0.0625 and is lowered to the
        /// recommended default die entry radius when that is smaller.
        /// </summary>
        public static double DieEntryRadiusLimit(ValidationType limitType)
        {
            if (DefaultMinMaxNoSteelGradeSelected(limitType) >= 0)
            {
                return DefaultMinMaxNoSteelGradeSelected(limitType);
            }
            if (limitType == ValidationType.ErrorMax)
            {
                return LocalState.Instance.CurrentCalculation.MeasurementUnitType == Unit.Metric ? 50 : 2;
            }
            else
            {

                double min = 1;
                double minImp = 0.0625;

                if (LocalState.Instance.CurrentCalculation.MeasurementUnitType == Unit.Metric)
                {
                    if (DefaultValueHelper.Instance.DefaultValues.RecommendedDefault.DieEntryRadius < min)
                        min = DefaultValueHelper.Instance.DefaultValues.RecommendedDefault.DieEntryRadius;
                }

                if (LocalState.Instance.CurrentCalculation.MeasurementUnitType == Unit.Imperial)
                {
                    if (DefaultValueHelper.Instance.DefaultValues.RecommendedDefault.DieEntryRadius < minImp)
                        minImp = DefaultValueHelper.Instance.DefaultValues.RecommendedDefault.DieEntryRadius;
                }

                if (LocalState.Instance.CurrentCalculation.MeasurementUnitType == Unit.Imperial)
                {
                    return minImp;
                }
                else
                {
                    return min;
                }
            }
        }

        /// <summary>
        /// With no steel grade selected, returns 0 for ErrorMin and 99999999 for ErrorMax, leaving
        /// the range effectively open. Otherwise, and for warning limit types, it returns −1, which
        /// callers test with &gt;= 0 to fall through to their own bounds.
        /// </summary>
        private static double DefaultMinMaxNoSteelGradeSelected(ValidationType limitType)
        {
            if (LocalState.Instance.CurrentCalculation.InputForBendCalculation.SteelGrade == null)
            {
               if (limitType == ValidationType.ErrorMin)
                {
                    return 0;
                }
                else if (limitType == ValidationType.ErrorMax)
                {
                    return 99999999;
                }
            }
            return -1;
        }
    }

    /// <summary>
    /// Outcome of one check: a Type plus a translated message, which stays null while Type is
    /// AllOK.
    /// </summary>
    public class BendcalcValidation
    {
        /// <summary>
        /// Only ErrorMin and ErrorMax block the calculation in BendCalcLogic; WarningMin and
        /// WarningMax only carry a message.
        /// </summary>
        public ValidationType Type;
        public string ValidationMessage;
    }
}
