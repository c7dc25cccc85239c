/*
 * Computes press-brake bending results for the user's tooling by scaling a measured reference
 * bending test. The reference force-versus-stroke table is turned, row by row, into a bend angle
 * and a bending moment per millimetre of bend (beta1). That list is then padded with
 * constant-moment rows up to 89 degrees. The beta2 loop maps each of those rows onto the user's
 * die width, radii and thickness, keeping running force maxima. It stops at the first row whose
 * angle less its springback exceeds (180 − target angle) / 2, and that row yields stroke, flange
 * length, springback and accuracy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SELROZA.BendCalc.BendCalc.Data;
using SELROZA.BendCalc.BendCalc.DataLoader;
using SELROZA.BendCalc.Models;

namespace SELROZA.BendCalc.BendCalc.BL
{
    /// <summary>
    /// Used through the single Instance. CalculateBending keeps its intermediate rows and inputs in
    /// public fields, so every call overwrites what the previous call left there, and all callers
    /// share them.
    /// </summary>
    public class BendCalcCalculation
    {
        public static BendCalcCalculation Instance { get; } = new BendCalcCalculation();


        public BendCalcSteelGradeAllData SteelGrades { get; }

        /// <summary>
        /// One row from CalcBeta1 for each of the first 100 reference table rows, followed by the
        /// padded rows that reach 89 degrees; the list stays readable after the call.
        /// </summary>
        public List<Beta1LoopResult> beta1 = new List<Beta1LoopResult>();

        /// <summary>
        /// Starts with a seed row, then gets one row per beta1 row visited, so beta2[k] is computed
        /// from beta1[k]; it ends at the first row flagged as meeting the target angle.
        /// </summary>
        public List<Beta2LoopResult> beta2 = new List<Beta2LoopResult>();

        /// <summary>
        /// Hold the arguments of the latest call; outUserInputValues is read again at the end to
        /// decide whether punch depth accuracy is returned in inches.
        /// </summary>
        public BendCalcReferenceBending outReferenceValues;
        public UserInputValues outUserInputValues;

        private BendCalcCalculation()
        {
            SteelGrades = new BendCalcSteelGradeAllData();
        }

        public BendCalcResult CalculateBending(BendCalcReferenceBending referenceValues, UserInputValues userInputValues)
        {
            beta1 = new List<Beta1LoopResult>();
            beta2 = new List<Beta2LoopResult>();

            outReferenceValues = referenceValues;
            outUserInputValues = userInputValues;

            //Oftast använder vi metric_mm som enhet på alla värden
            double L01 = referenceValues.ReferenceDieWidth_W_Unitmm / 2;//fvss
            double Rk1 = referenceValues.ReferencePunchRadius_Rk_Unitmm;
            double Rd1 = referenceValues.ReferenceDieRadius_Rd_Unitmm;
            double B1 = referenceValues.ReferenceLengthOfBend_B_Unitmm;
            double t1 = referenceValues.ReferenceMaterialThickness_t_Unitmm;


            // Rows 0 to 99 of this table are read below, so it needs at least N = 100 rows; a
            // shorter list makes the indexer throw ArgumentOutOfRangeException.
            List<BendCalcReferenceBendingRow> A = referenceValues.Reference_FvsS_BendingTestTable;
            double N = 100;

            //DIN REGN UPPGIFTER
            double L02 = userInputValues.DieWidth_W_Unitmm / 2;
            double W02 = userInputValues.DieWidth_W_Unitmm;
            double Rk2 = userInputValues.PunchRadius_Rk_Unitmm;
            double Rd2 = userInputValues.DieRadius_Rd_Unitmm;
            double B2 = userInputValues.LengthOfBend_B_Unitmm;
            double t2 = userInputValues.MaterialThickness_t_Unitmm;
            double ALFA2 = userInputValues.TargetBendingAngle;
            double c2Angle = userInputValues.DieAngle;

            // Interpolated on the user's thickness and bend direction, not the reference's. Every
            // reference force is multiplied by it in CalcBeta1, and it is also stored on the
            // reference values.
            var C = CompensationFactor(referenceValues.FactorVsInput, userInputValues.MaterialThickness_t_Unitmm, userInputValues.BendDirection);


            outReferenceValues.calculatedCompensationFactor = C;

            // In MPa, which is N/mm², so it matches the millimetre lengths used throughout.
            double Eprim = 218000.0; // [MPa]

            // Widens the user's die by an amount set by the die radius and half the die's flank
            // angle. With DieAngle 70 and Rd2 = 1, half of 180 − 70 is 55°. Trumpf then adds 2·sin
            // 55° ≈ 1.64 mm, and WILA adds 2·(1 − cos 55°)/sin 55° ≈ 1.04 mm. Any other die type
            // keeps the entered width.
            if (userInputValues.DieType == BendCalcDieType.Trumpf)
            {
                W02 = W02 + 2 * Rd2 * Math.Sin((180.0 - c2Angle) / 2 * Math.PI / 180);
                L02 = W02 / 2;
            }
            else if (userInputValues.DieType == BendCalcDieType.WILA)
            {
                W02 = W02 + 2 * Rd2 * (1.0 / Math.Sin((180.0 - c2Angle) / 2 * Math.PI / 180) * (1.0 - Math.Cos((180.0 - c2Angle) / 2 * Math.PI / 180)));
                L02 = W02 / 2;
            }


            // Largest reference moment seen and the angle at which it first occurs; the padding
            // below starts from that angle.
            double M1max = 0.0;
            double B1M1max = 0.0;




            //BETA1 BERÄKNING FÖR VARJE 1MM AV W INPUT DIERADIE
            for (int i = 0; i < N; i++)
            {
                //S_L_F7   F(N)  s(mm)
                var S_of_i = A[i].KnifeMovement_S_Unitmm;
                var F_of_i = A[i].Force_F_UnitN;
                var b1 = CalcBeta1(S_of_i, F_of_i, L01, Rk1, Rd1, t1, B1, C);


                beta1.Add(b1);

                // Strict comparison: on equal moments the earliest row's angle is kept.
                if (b1.Beta1_M1 > M1max)
                {
                    M1max = b1.Beta1_M1;
                    B1M1max = b1.Beta1_b_degr;
                }
            }



            // Rows are added every 0.3° from B1M1max up to 89°, holding the moment at M1max and
            // recomputing only the moment arm. For B1M1max = 50 the count is 130 and i runs 0 to
            // 130, giving 131 rows from 50° to 89°; the first repeats the peak angle. Above 89 the
            // count is negative and nothing is added. Stroke, force and Le1 are left unset on
            // these rows.
            double extraRowCount = (89.0 - B1M1max) / 0.3;
            for (double i = 0.0; i <= extraRowCount; i++)
            {

                //För att skapa nya värden mellan vinkel - moment formeln

                var extendedRow = new Beta1LoopResult()
                {
                    Beta1_b_degr = B1M1max + i * 0.3,
                    Beta1_M1 = M1max,
                    Beta1_B_radian = (B1M1max + i * 0.3) * Math.PI / 180,
                    Beta1_Lm1 = L01 - (Rk1 + Rd1) * Math.Sin((B1M1max + i * 0.3) * Math.PI / 180)
                };

                beta1.Add(extendedRow);
            }







            //BETA2BERÄKNINGEN
            double F2max = 0.0;
            double F2my01 = 0.0;
            double F2my02 = 0.0;
            // 218000 / (1 − 0.09) ≈ 239560 N/mm². It is passed to CalcBeta2 as its Eprim together
            // with I2 = t2³/12, the second moment of area of a rectangular section per millimetre
            // of width.
            var Epim2 = Eprim / (1 - Math.Pow(0.3, 2));





            // Represents a flat sheet: both moment arms are half the adjusted die width, and every
            // angle, moment and integral is zero. This gives CalcBeta2 a previous row for i = 1.
            var seedRow = new Beta2LoopResult
            {
                Beta2_Lm2 = W02 / 2,
                Beta2_LN2 = W02 / 2
            };

            beta2.Add(seedRow);
            // Starts at 1 because CalcBeta2 works from the previous beta1 and beta2 rows. beta2
            // gains exactly one row per pass, which keeps the two lists index-aligned.
            for (int i = 1; i < beta1.Count; i++)
            {
                var prevBeta2 = beta2[i - 1];
                var prevBeta1 = beta1[i - 1];
                var sameBeta1 = beta1[i];
                var nextBeta1 = (i + 1 < beta1.Count ? beta1[i + 1] : beta1[beta1.Count - 1]);

                var beta2LoopResult = CalcBeta2(W02, Rk2, Rd2, t2, B2, prevBeta2, sameBeta1, prevBeta1, nextBeta1, t1, F2max, F2my01, F2my02, Epim2, Math.Pow(t2, 3) / 12, ALFA2);



                // Maxima over every row computed so far; after the loop they are converted into
                // the low, medium and high friction loads.
                F2max = (beta2LoopResult.Beta2_F2 > F2max) ? beta2LoopResult.Beta2_F2 : F2max;
                F2my01 = (beta2LoopResult.beta2_F2my01 > F2my01) ? beta2LoopResult.beta2_F2my01 : F2my01;
                F2my02 = (beta2LoopResult.beta2_F2my02 > F2my02) ? beta2LoopResult.beta2_F2my02 : F2my02;


                beta2.Add(beta2LoopResult);

                // Stops at the first row whose springback-corrected angle passes the target, so
                // later beta1 rows are never used.
                if (beta2LoopResult.isLeastErrorBendingAngle)
                {
                    break;
                }

            }
            // When a row is flagged, the loop has just broken on it, so this is the last row of
            // beta2.
            var beta2True = beta2.FirstOrDefault(beta2Row => beta2Row.isLeastErrorBendingAngle);

            var outValues = new BendCalcResult();

            // No row reached the target within the padded range up to 89°, so no result is
            // produced and the other result fields stay unset.
            if (beta2 == null || beta2.Count == 0 || beta2True == null)
            {
                outValues.ResultCanBeCalculated = false;
                return outValues;
            }

            // Adding back the third of Beta_s2 that CalcBeta2 subtracted leaves springback + (180
            // − target)/2, so the opening angle works out to target − 2·springback. For example,
            // target 90 with Beta2SB_degr 1.5 gives B21 = 46.5 and o2 = 87.
            outValues.BendingTo_B21_Unitdegr = beta2True.Beta2True_degr + (beta2True.Beta_s2_VAL_degr / 3);
            outValues.BendingTo_o2_Unitdegr = 180.0 - (2.0 * outValues.BendingTo_B21_Unitdegr);
            outValues.KnifeContactAngle_C2_Unitdegr = beta2True.BetaC2True_degr;
            outValues.S2_at_StrokeStop_Unitmm = beta2True.S2True;
            outValues.MinFlangeHeight_Flmin_Unitmm = beta2True.FlangeLength;
            // Stroke plus the user's sheet thickness.
            outValues.MinDieDepth_Unitmm = (outValues.S2_at_StrokeStop_Unitmm + t2);//t2 är inputs thickness
            // Newtons to metric tonnes: 98100 N / 9.81 / 1000 = 10 t.
            outValues.MaxLoad_LowFriction_UnitTon = (F2max / 9.81) / 1000;
            outValues.MaxLoad_MediumFriction_UnitTon = (F2my01 / 9.81) / 1000;
            outValues.MaxLoad_HighFriction_UnitTon = (F2my02 / 9.81) / 1000;
            outValues.SpringBack_SB_Unitdegr = (beta2True.Beta2SB_degr) * 2;
            outValues.MomentArmLm = beta2True.Beta2_Lm2;
            outValues.ResultCanBeCalculated = true;
            // Tonnes × 9.81 is the force in kilonewtons: 10 t gives 98.1 kN.
            outValues.MaximumForceNewtons_LowFriction = outValues.MaxLoad_LowFriction_UnitTon * 9.81;
            outValues.MaximumForceNewtons_MediumFriction = outValues.MaxLoad_MediumFriction_UnitTon * 9.81;
            outValues.MaximumForceNewtons_HighFriction = outValues.MaxLoad_HighFriction_UnitTon * 9.81;
            // Bend length converted from mm to m. Each per-metre value divides the tonnes by it,
            // so a 500 mm bend doubles the tonnes figure.
            double bendLengthM = B2 / 1000.0;
            outValues.MaximumForceNewtonsPerMeter_LowFriction = outValues.MaxLoad_LowFriction_UnitTon / (bendLengthM);
            outValues.MaximumForceNewtonsPerMeter_MediumFriction = outValues.MaxLoad_MediumFriction_UnitTon / (bendLengthM);
            outValues.MaximumForceNewtonsPerMeter_HighFriction = outValues.MaxLoad_HighFriction_UnitTon / (bendLengthM);
            // Both accuracies are 10% of the reported, doubled springback, rounded to one decimal:
            // 2.34° gives 0.2.
            outValues.OpeningAngleAtMaximalStrokeAccuracy = Math.Round(outValues.SpringBack_SB_Unitdegr * 0.1, 1);
            outValues.SpringbackAccuracy = Math.Round(outValues.SpringBack_SB_Unitdegr * 0.1, 1);

            var resultsAreImperial = outUserInputValues.UnitSystemForReturningResults == Unit.Imperial;

            // The metric result is in millimetres to one decimal. The imperial branch converts the
            // unrounded margin and keeps three decimals.
            var PunchDepthErrorMarginCalculatedInMillimetersValue = Math.Round(beta2True.PunchDepthErrorMargin, 1);
            outValues.PunchDepthAccuracy = Math.Round(PunchDepthErrorMarginCalculatedInMillimetersValue, 1);
            if (resultsAreImperial)
            {
                outValues.PunchDepthAccuracy = Math.Round(ConversionHelper.ConvertMeasurement(beta2True.PunchDepthErrorMargin, Unit.Metric, Unit.Imperial), 3);
            }

            return outValues;
        }


        /// <summary>
        /// Picks the test table row with the largest thickness not above the input thickness. It
        /// then interpolates linearly towards the row whose Index is one higher, in either the
        /// longitudinal or the transverse factor column.
        /// </summary>
        private double CompensationFactor(BendCalcFactorVsInput factors, double inputMaterialThickness_t, BendCalcBendDirection bendDirection)
        {
            int index = 0;
            double max = 0.0;

            foreach (var row in factors.TestTable)
            {
                // Only rows with positive thickness can be chosen, because max starts at 0 and the
                // comparison is strict; if none qualifies, index stays 0.
                if (row.Thickness_t_Unitmm <= inputMaterialThickness_t && max < row.Thickness_t_Unitmm)
                {
                    max = row.Thickness_t_Unitmm;
                    index = row.Index;
                }
            }

            // Both lookups use Enumerable.First, which throws InvalidOperationException when no
            // row has the wanted Index.
            var beforeFactorRow = factors.TestTable.First(x => x.Index == index);
            var afterFactorRow = beforeFactorRow;

            // Index 10 is treated as the last row; at or beyond it the row's own factor holds.
            if (index < 10)
            {
                afterFactorRow = factors.TestTable.First(x => x.Index == index + 1);
            }
            else
            {
                return bendDirection != BendCalcBendDirection.Longitudinal_L ? beforeFactorRow.FactorTransverse_T : beforeFactorRow.FactorLongitudinal_L;
            }

            // Straight-line interpolation between the two rows. With factors 1.2 at 1.0 mm and 1.4
            // at 2.0 mm, an input of 1.5 mm gives 1.2 + 0.2 / 1.0 × 0.5 = 1.3.
            var interpolatedFactorL = beforeFactorRow.FactorLongitudinal_L + (afterFactorRow.FactorLongitudinal_L - beforeFactorRow.FactorLongitudinal_L) / (afterFactorRow.Thickness_t_Unitmm - beforeFactorRow.Thickness_t_Unitmm) * (inputMaterialThickness_t - beforeFactorRow.Thickness_t_Unitmm);
            var interpolatedFactorT = beforeFactorRow.FactorTransverse_T + (afterFactorRow.FactorTransverse_T - beforeFactorRow.FactorTransverse_T) / (afterFactorRow.Thickness_t_Unitmm - beforeFactorRow.Thickness_t_Unitmm) * (inputMaterialThickness_t - beforeFactorRow.Thickness_t_Unitmm);
            // Longitudinal takes the longitudinal factor, any other direction the transverse one.
            return bendDirection != BendCalcBendDirection.Longitudinal_L ? interpolatedFactorT : interpolatedFactorL;
        }

        /// <summary>
        /// Turns one reference table row (stroke S, force F) into the bend angle, the moment arms
        /// and the bending moment per millimetre of bend length, using the reference tooling
        /// geometry.
        /// </summary>
        private Beta1LoopResult CalcBeta1(double S_of_i, double F_of_i, double L01, double Rk1, double Rd1, double t1, double B1, double C)
        {
            //BENÄMNINGAR
            //B1 - längden på bendet [mm]
            //L01 - [mm] Ursprungligt W_dj_UnitMm / 2
            //L02 - [mm] Det uppåtgående stansens längd / 2 
            //L1m1 - Det avstånd som svarar mot L1 om L1 hade beskrivit avståndet mellan beskärningarna i s. 9.
            //L1e1 - Det avstånd som svarar mot L1 = L1e1 i Figur 6.
            //L02 - [mm]
            //lm2 - [mm] Moment arm som uppstår till följd av stansens radie true då vinkeln i bendet >0
            //Rk1 - [mm] Stansens radie
            //Rd1 - [mm] Hålkantens radie
            //Rk2 - [mm]
            //Rd2 - [mm]
            //t1 - [mm] Tjocklek
            //t2 - [mm] Tjocklek
            //Beta 1och2 - [degr]
            //Beta sb- [degr]
            //E - Youngs modulus 
            //M1 - [Nmm/mm]  OBS - en längd
            //M2 - [Nmm/mm]  OBS - en längd
            //S - är alltså hur långt ner den uppåtgående Stansen bege sig
            //B1 - [radian]
            //L - [mm]

            //Beta (B1)___________________________________________________________________
            double A = (Rk1 + Rd1 + t1);//[mm] 

            // Solves L01·sin β − (S − A)·cos β = A for β, which is the stroke relation S = L01·tan
            // β + A·(1 − 1/cos β) rearranged; S2True in CalcBeta2 uses the same relation forwards.
            // At S = 0 the numerator is L01·A − L01·A = 0, so β = 0. A negative square root
            // argument gives NaN.
            double Beta1 = Math.Asin((L01 * A + Math.Sqrt(Math.Pow(L01, 2) + Math.Pow(S_of_i - A, 2) - Math.Pow(A, 2)) * (S_of_i - A)) / (Math.Pow(L01, 2) + Math.Pow(S_of_i - A, 2)));

            double benderAngle = Beta1 * 180 / Math.PI;

            // Moment arm to the contact point; Le1 below also subtracts the sheet thickness.
            double Lm1 = (L01 - (Rk1 + Rd1) * Math.Sin(Beta1));



            double Le1 = L01 - (Rk1 + Rd1 + t1) * Math.Sin(Beta1);

            //M1 secton_____________________________________________________________________

            double M_of_1 = 0;
            // A zero or NaN angle fails this test, so such rows carry no moment.
            if (benderAngle > 0)
            {
                // Half the compensated force acts on each side. Dividing by cos²β and by B1 gives
                // the moment per millimetre of bend length.
                M_of_1 = (F_of_i * C) / 2 * Lm1 / (Math.Pow(Math.Cos(Beta1), 2) * B1);
            }

            return new Beta1LoopResult()
            {
                Beta1_b_degr = benderAngle,
                Beta1_B_radian = Beta1,
                Beta1_Lm1 = Lm1,
                Beta1_M1 = M_of_1,
                Beta1_S1 = S_of_i,
                Beta1_F1 = (F_of_i * C),
                Beta1_Le1 = Le1

            };

        }

        /// <summary>
        /// Builds one user-geometry row from the previous beta2 row and the previous and current
        /// beta1 rows. It computes a bend angle, moment arms, a scaled moment, a moment-based
        /// correction Beta_s2, three press forces and the springback. It flags the row and fills
        /// the True fields when angle minus springback exceeds (180 − ALFA2)/2.
        /// </summary>
        private Beta2LoopResult CalcBeta2(double W02, double Rk2, double Rd2, double t2, double B2, Beta2LoopResult prevBeta2, Beta1LoopResult sameBeta1, Beta1LoopResult prevBeta1, Beta1LoopResult nextBeta1, double t1, double F2Max, double F2my01Max, double F2my02Max, double Eprim, double I2, double ALFA2)
        {

            Beta2LoopResult result = new Beta2LoopResult();

            //BENÄMNINGAR
            //B1 - längden på bendet[mm]
            //W01 - [mm]
            //B2 - [mm]
            //W02 - [mm]
            //Rk1 - [mm] Stansens radie
            //Rd1 - [mm] Hålkantens radie
            //Rk2 - [mm]
            //Rd2 - [mm]
            //t1 - [mm] Tjocklek
            //t2 - [mm] Tjocklek
            //Beta 1och2 - [degr]
            //Beta sb- [degr]
            //E - Youngs modulus 
            //M1 - [Nmm/mm]  OBS - en längd
            //M2 - [Nmm/mm]  OBS - en längd
            //S - är alltså hur långt ner den uppåtgående Stansen bege sig
            //B1 - [radian]
            //L - [mm]


            //BETA2___________________________________________________________________________________

            result.Beta2_b_radian = prevBeta1.Beta1_B_radian * prevBeta2.Beta2_Lm2 / prevBeta1.Beta1_Lm1 * (t1 / t2);

            // The angle just computed scales the previous reference angle by prevLm2/prevLm1 and
            // by t1/t2, e.g. 0.2 rad × 48/40 × 2/1 = 0.48 rad. It is then capped at π/2 and never
            // allowed below the previous row's angle.
            if (result.Beta2_b_radian > Math.PI / 2)
            {
                result.Beta2_b_radian = Math.PI / 2;
            }
            if (result.Beta2_b_radian < prevBeta2.Beta2_b_radian)
            {
                result.Beta2_b_radian = prevBeta2.Beta2_b_radian;
            }

            result.Beta2_b_degr = result.Beta2_b_radian * 180 / Math.PI;//[degr]


            // Uses the previous row's angle, so the arm lags the angle by one row.
            result.Beta2_Lm2 = (W02 / 2) - (Rk2 + Rd2) * (Math.Sin(prevBeta2.Beta2_b_radian));

            // The moment scales with thickness squared: t1 = 2 and t2 = 1 give a quarter of the
            // reference moment.
            result.Beta2_M2 = sameBeta1.Beta1_M1 * (Math.Pow(t2, 2) / Math.Pow(t1, 2));//[Nmm/mm] OBS - 1mm (längd) av bändet mellan the knife to the tip of the die - sedan skalas med (s / t1) ^2




            // The punch contact angle is the bend angle less the previous row's correction
            // Beta_s2.
            result.BetaC2_radian = result.Beta2_b_radian - prevBeta2.Beta_s2_VAL_rad;//[radian]
            result.BetaC2_degr = result.BetaC2_radian * 180 / Math.PI;//[degr]

            result.Beta2_LN2 = (W02 / 2) - (Rd2) * Math.Sin(result.Beta2_b_radian) - (Rk2) * Math.Sin(result.BetaC2_radian);



            // Rescaled by the previous row's ratio of moment arm to LN2. On the first call both
            // are W02/2, so the ratio is 1.
            result.Beta2_M2R = result.Beta2_M2 * (prevBeta2.Beta2_Lm2 / prevBeta2.Beta2_LN2);

            // Same-row angle recomputed with this row's Lm2; only the two friction forces use it.
            double Beta2SameRow_radian = sameBeta1.Beta1_B_radian * result.Beta2_Lm2 / sameBeta1.Beta1_Lm1 * (t1 / t2);

            double Beta2_Lel2 = (W02 / 2) - (Rk2 + Rd2) * Math.Sin(result.Beta2_b_radian);

            result.M2RConst = prevBeta2.M2RConst;
            // M2RConst follows M2R only while β·t2/Lm2 stays below 0.04, and keeps its last value
            // on rows at or above that. With t2 = 2 and Lm2 = 50, this holds up to β = 1.0 rad.
            if (result.Beta2_b_radian * t2 / result.Beta2_Lm2 < 0.04)
            {
                result.M2RConst = result.Beta2_M2R;
            }

            bool belowMomentConstantLimit = (result.Beta2_b_radian * t2 / result.Beta2_Lm2 < 0.04);
            if (belowMomentConstantLimit)
            {
                // While under the limit, adds twice the mean of this and the previous angle times
                // the step in M2RConst; above the limit the integral is carried unchanged.
                result.Integral_VAL = 2 * ((result.Beta2_b_radian + prevBeta2.Beta2_b_radian) / 2) * (result.M2RConst - prevBeta2.M2RConst) + prevBeta2.Integral_VAL;
            }
            else
            {
                result.Integral_VAL = prevBeta2.Integral_VAL;
            }

            result.Beta_s2_VAL_rad = (result.Integral_VAL / result.M2RConst);

            // On the seed row M2RConst and the integral are both 0, so 0/0 gives NaN and the
            // correction is reset to 0. The same happens while M2RConst is still 0.
            if (Double.IsInfinity(result.Beta_s2_VAL_rad) || Double.IsNaN(result.Beta_s2_VAL_rad))
            {
                result.Beta_s2_VAL_rad = 0;
            }

            result.Beta_s2_VAL_degr = result.Beta_s2_VAL_rad * 180 / Math.PI;//[b18D3]radian to Degr - det datorn räknar med radianer och det vi ska skriva ut är i degr



            // Press force over the full bend length, from the previous row's M2R and this row's
            // arm and angle.
            result.Beta2_F2 = (B2 * 2 * prevBeta2.Beta2_M2R / (result.Beta2_Lm2) * (Math.Pow(Math.Cos(result.Beta2_b_radian), 2)));
            if (result.Beta2_F2 > F2Max)
            {
                F2Max = result.Beta2_F2;
            }


            // Same force using this row's M2R and Lel2, with the angle shifted by atan 0.1 ≈ 5.71°
            // here and atan 0.2 ≈ 11.31° below. CalculateBending reports these as the medium and
            // high friction loads.
            result.beta2_F2my01 = B2 * 2 * result.Beta2_M2R / Beta2_Lel2 * Math.Pow(Math.Cos(Beta2SameRow_radian - Math.Atan(0.1)), 2);
            if (result.beta2_F2my01 > F2my01Max)
            {
                F2my01Max = result.beta2_F2my01;
            }

            result.beta2_F2my02 = B2 * 2 * result.Beta2_M2R / Beta2_Lel2 * Math.Pow(Math.Cos(Beta2SameRow_radian - Math.Atan(0.2)), 2);
            if (result.beta2_F2my02 > F2my02Max)
            {
                F2my02Max = result.beta2_F2my02;
            }


            //Beta_sb_2ter______________________________________________________________________________________

            result.Beta2SB_f_degr = (result.Beta2_M2R * result.Beta2_LN2 / (Math.Cos(result.Beta2_b_radian) * 2 * Eprim * I2) * 180 / Math.PI);//[degr] SB1f
            result.Beta2SB_FX2 = (result.Beta2_F2 / (2) * (Math.Tan(result.Beta2_b_radian) - Math.Tan(result.BetaC2_radian))); // Hämtad ur Ex dok på internet, oklar om vad den består utav OBS
            result.Beta2SB_M2plus = ((result.Beta2SB_FX2) * ((Rk2 + t2 / 2) - Rk2 * (Math.Cos(result.BetaC2_radian))) / B2);//[Nmm/mm] SB2M2 beräkna bara med 1000*F2/1000


            // Punch-radius springback part. It is already in degrees because it multiplies
            // BetaC2_degr, so unlike the part above it needs no 180/π factor.
            result.Beta2SB_k_degr = ((result.M2RConst + (result.Beta2SB_M2plus / 2)) * (Rk2 + t2 / 2) * result.BetaC2_degr / (Eprim * I2));//[degr] SB2k Beräknar j?ningen över Radien

            // Total springback per side; CalculateBending doubles it for the reported value.
            result.Beta2SB_degr = result.Beta2SB_f_degr + result.Beta2SB_k_degr;//[degr] SB2final

            result.Beta2SB_radian = result.Beta2SB_degr * Math.PI / 180;

            // Target test: with ALFA2 = 90 the limit is 45°. A row with β2 = 47° and springback
            // 1.5° (45.5° left) qualifies, while β2 = 46° would not.
            if ((result.Beta2_b_degr - result.Beta2SB_degr) > ((180 - ALFA2) / 2) & (result.Beta2_b_degr - result.Beta2SB_degr) <= 180 & (result.Beta2_b_degr - result.Beta2SB_degr) >= 0)
            {

                // With springback 1.5°, ALFA2 = 90 and Beta_s2 = 0.3°, this gives 1.5 + 45 − 0.1 =
                // 46.4°.
                result.Beta2True_degr = result.Beta2SB_degr + ((180 - ALFA2) / 2) - result.Beta_s2_VAL_degr / 3;
                 
                result.Beta2True_radian = result.Beta2True_degr * Math.PI / 180; //[radian]

                result.BetaC2True_degr = result.BetaC2_degr;
                result.BetaC2True_radian = result.BetaC2_radian;//[radian]

                result.LN2True = (W02 / 2) - Rk2 * Math.Sin(result.BetaC2True_radian) - Rd2 * Math.Sin(result.Beta2True_radian);

                // Forward form of the stroke relation solved in CalcBeta1, here with the user's
                // half die width and radii.
                result.S2True = (W02 / 2) * Math.Tan(result.Beta2True_radian) + (Rd2 + Rk2 + t2) * (1 - 1 / (Math.Cos(result.Beta2True_radian)));//Säger hur långt ner stansen ska åka (length)

                result.FlangeLength = (Rk2 + t2) * Math.Tan(result.Beta2True_radian) + result.LN2True / Math.Cos(result.Beta2True_radian);


                result.isLeastErrorBendingAngle = true;



                //STEG 3 - Uppdatera felmarginal
                double PD_0 = ((W02 / 2) * Math.Tan(result.Beta2True_radian + result.Beta2SB_radian * 0.3)) + (Rd2 + Rk2 + t2) * (1 - 1 / (Math.Cos(result.Beta2True_radian + result.Beta2SB_radian * 0.3)));
                // Stroke difference between the true angle raised and lowered by 30% of the
                // springback; it is reported as punch depth accuracy.
                double PD_1 = ((W02 / 2) * Math.Tan(result.Beta2True_radian - result.Beta2SB_radian * 0.3)) + (Rd2 + Rk2 + t2) * (1 - 1 / (Math.Cos(result.Beta2True_radian - result.Beta2SB_radian * 0.3)));
                result.PunchDepthErrorMargin = PD_0 - PD_1;

            }

            // Rows that miss the target leave the True fields and the error margin at their
            // defaults, with the flag false.
            return result;



        }






    }
}
