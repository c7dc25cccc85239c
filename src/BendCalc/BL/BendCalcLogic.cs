/*
 * Runs one bend calculation from the user input held in LocalState and publishes the outcome.
 * UpdateCalculationResults clones that input, passes it to GetBendResult, stores the result on
 * LocalState.Instance.CurrentCalculation and sends a CalculationMessenger message saying whether a
 * result exists. GetBendResult converts imperial input to metric and stops when ValidationHelper
 * reports an error. Otherwise it takes reference bending data from the steel grade, calculates,
 * and converts back to imperial on request. Validation reads the shared state, not the input
 * passed in, so the two must describe the same calculation.
 */
using System;
using System.Collections.Generic;
using SELROZA.BendCalc.BendCalc.Data;
using SELROZA.BendCalc.Messengers;
using SELROZA.BendCalc.SharedState;

namespace SELROZA.BendCalc.BendCalc.BL
{
    public static class BendCalcLogic
    {
        public static void UpdateCalculationResults()
        {
            try
            {
                // Cloning comes first because the unit conversion in GetBendResult assigns to the
                // input's fields; the copy keeps those writes away from LocalState's stored input.
                BendCalcResult result = GetBendResult(GetClonedUserInputObject());
                // The result is stored before either message is sent, even when it is marked not
                // calculable, so anything reading CurrentCalculation.Result on receipt sees this
                // run.
                LocalState.Instance.CurrentCalculation.Result = result;

                if (result.ResultCanBeCalculated)
                {
                    CalculationMessenger.Instance.Send(CalculationMessenger.CalcMessages.CALCULATION_RESULT_UPDATED);
                }
                else
                {
                    CalculationMessenger.Instance.Send(CalculationMessenger.CalcMessages.CALCULATION_RESULT_CANNOTBECALCULATED);
                }
            }

            catch(Exception ex)
            {
                // An exception from cloning, calculation or conversion lands here; if it comes
                // before the result is stored, the previous result stays in place and no
                // calculation message goes out.
                ErrorHandling.SELROZAErrorHandling.HandleError(ex.Message, ErrorHandling.SELROZAErrorHandling.UserFriendlyErrorMessage.CommonError, true, ex.Message);
            }
        }

        public static BendCalcResult GetBendResult(UserInputValues input)
        {
            
            // Calculation works in metric. ConvertInputFromImperialToMetric converts the length
            // fields of imperial input and marks it metric.
            if (input.UnitSystemOfInputValues == Models.Unit.Imperial)
            {
                input = ConversionHelper.ConvertInputFromImperialToMetric(input);
            }

            // This reads LocalState's stored input in the user's own units, not this converted
            // copy. Warnings let the calculation go ahead; only ErrorMin or ErrorMax stops it.
            if (UserInputValueInvalid())
            {
                

                return new BendCalcResult() {ResultCanBeCalculated = false};
            }

                    
            BendCalcReferenceBending referenceBendingDataSelectedFromDatabase = SelectReferenceDataCorrespondingToUserInput(input);

            if (referenceBendingDataSelectedFromDatabase == null)
            {
                return new BendCalcResult() {ResultCanBeCalculated = false};
            }

            BendCalcResult result = BendCalcCalculation.Instance.CalculateBending(referenceBendingDataSelectedFromDatabase, input);

            // The calculated result is metric. Only tonnes, lengths, forces and forces per length
            // are converted; other fields pass through unchanged.
            if (input.UnitSystemForReturningResults == Models.Unit.Imperial)
            {
                result = ConversionHelper.ConvertResultFromMetricToImperial(result);
            } 

            return result;
        }

        /// <summary>
        /// Returns the first reference bending test of the selected steel grade when the list holds
        /// at least one entry. A null grade, a null list or an empty list gives null, which makes
        /// GetBendResult report the result as not calculable.
        /// </summary>
        public static BendCalcReferenceBending SelectReferenceDataCorrespondingToUserInput(UserInputValues input)
        {
            if(input.SteelGrade == null)
            {

                return null;
            }
            List<BendCalcReferenceBending> referenceBendingList = input.SteelGrade.ReferenceBendingTests;
            if (referenceBendingList != null && referenceBendingList.Count == 1)
            {
                return referenceBendingList[0];
            }
            else if (referenceBendingList != null && referenceBendingList.Count > 1)
            {
                return referenceBendingList[0];
            }
            return null;
        }

        /// <summary>
        /// Runs the die and punch checks in a fixed order and returns true at the first one
        /// reporting ErrorMin or ErrorMax, skipping the rest.
        /// </summary>
        private static bool UserInputValueInvalid()
        {
            ValidationHelper.IsValidTargetBendingAngle();
            BendcalcValidation validation = ValidationHelper.IsValidBendLength();

            if(validation.Type == ValidationType.ErrorMax || validation.Type == ValidationType.ErrorMin)
                return true;

            validation = ValidationHelper.IsValidDieWidth();
            if (validation.Type == ValidationType.ErrorMax || validation.Type == ValidationType.ErrorMin)
                return true;

            validation = ValidationHelper.IsValidOpeningAngleVdie();
            if (validation.Type == ValidationType.ErrorMax || validation.Type == ValidationType.ErrorMin)
                return true;

            validation = ValidationHelper.IsValidDieDepth();
            if (validation.Type == ValidationType.ErrorMax || validation.Type == ValidationType.ErrorMin)
                return true;

            validation = ValidationHelper.IsValidDieEntryRadius();
            if (validation.Type == ValidationType.ErrorMax || validation.Type == ValidationType.ErrorMin)
                return true;

            validation = ValidationHelper.IsValidPunchRadius();
            if (validation.Type == ValidationType.ErrorMax || validation.Type == ValidationType.ErrorMin)
                return true;

            return false;
        }

        /// <summary>
        /// Builds a new UserInputValues from each listed property; SteelGrade is copied as a
        /// reference, so the clone shares that grade object.
        /// </summary>
        private static UserInputValues GetClonedUserInputObject()
        {
            UserInputValues rawInput = LocalState.Instance.CurrentCalculation.InputForBendCalculation;

            return new UserInputValues
            {
                BendDirection = rawInput.BendDirection,
                DieRadius_Rd_Unitmm = rawInput.DieRadius_Rd_Unitmm,
                DieType = rawInput.DieType,
                DieWidth_W_Unitmm = rawInput.DieWidth_W_Unitmm,
                LengthOfBend_B_Unitmm = rawInput.LengthOfBend_B_Unitmm,
                MaterialThickness_t_Unitmm = rawInput.MaterialThickness_t_Unitmm,
                PunchRadius_Rk_Unitmm = rawInput.PunchRadius_Rk_Unitmm,
                SteelGrade = rawInput.SteelGrade,
                TargetBendingAngle = rawInput.TargetBendingAngle,
                UnitSystemForReturningResults = rawInput.UnitSystemForReturningResults,
                UnitSystemOfInputValues = rawInput.UnitSystemOfInputValues,
                DieAngle = rawInput.DieAngle,
                DieDepth_D_Unitmm = rawInput.DieDepth_D_Unitmm,
                SteelBrand = rawInput.SteelBrand,

            };
        }
    }
}
