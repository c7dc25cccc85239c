/*
 * Keeps app-wide state in one shared instance: the current user, the terms, the calculation being
 * edited, the stored calculations, and sharing and busy flags. ClearCalculation replaces the
 * current calculation and copies the user's unit choice into it when a user is set. It then calls
 * UpdateCalculationDefaultValues, which fills the inputs from DefaultValueHelper's recommended
 * defaults. That static method dereferences CurrentCalculation, so it can run on its own only
 * after a calculation exists.
 */
using System.Collections.ObjectModel;
using SELROZA.BendCalc.BendCalc.BL;
using SELROZA.BendCalc.BendCalc.Data;
using SELROZA.BendCalc.Models;


namespace SELROZA.BendCalc.SharedState
{
    public sealed class LocalState
    {
        public Calculation CurrentCalculation { get; set; }
        public User CurrentUser { get; set; }

        public Terms CurrentTerms { get; set; }

        public ObservableCollection<Calculation> StoredCalculations { get; set; }
        /// <summary>
        /// Plain public fields with no locking or change notification; readers see whatever value
        /// was last written.
        /// </summary>
        public bool IsBusy = false;
        public string ShareToEmail;
        public bool UseMyEmailForSharing;

        /// <summary>
        /// Created once when the type initializes; the private constructor keeps this the only
        /// instance.
        /// </summary>
        public static LocalState Instance { get; } = new LocalState();

        LocalState() { }


        public void ClearCalculation()
        {
            Instance.CurrentCalculation = new Calculation();
            // Without a user, the unit fields keep the defaults of a new Calculation and
            // UserInputValues.
            if (Instance.CurrentUser != null)
            {
                Instance.CurrentCalculation.MeasurementUnitType = Instance.CurrentUser.SelectedUnit;
                //Define for user selected unit to input values unit system
                Instance.CurrentCalculation.InputForBendCalculation.UnitSystemOfInputValues = Instance.CurrentUser.SelectedUnit;
                //Define for user selected unit to return results unit system
                Instance.CurrentCalculation.InputForBendCalculation.UnitSystemForReturningResults = Instance.CurrentUser.SelectedUnit;
            }


            UpdateCalculationDefaultValues();
        }

        public static void UpdateCalculationDefaultValues()
        {
            // Runs before any RecommendedDefault is read, so the copied values reflect the state
            // this call leaves.
            DefaultValueHelper.Instance.NewCalculationInit();
            // Init calculation default values
            Instance.CurrentCalculation.AppResultsBtnGrpSelectedIndex = 1;
            // Cleared rather than defaulted, so no steel grade is selected; the Calculation
            // properties that read SteelGrade need one set first.
            Instance.CurrentCalculation.InputForBendCalculation.SteelGrade = null;
            Instance.CurrentCalculation.InputForBendCalculation.MaterialThickness_t_Unitmm = DefaultValueHelper.Instance.DefaultValues.RecommendedDefault.SteelThickness;
            Instance.CurrentCalculation.InputForBendCalculation.LengthOfBend_B_Unitmm = DefaultValueHelper.Instance.DefaultValues.RecommendedDefault.BendLength;
            Instance.CurrentCalculation.InputForBendCalculation.BendDirection = BendCalcBendDirection.Longitudinal_L;
            Instance.CurrentCalculation.PickerDieTypeSelectedIndex = DefaultValueHelper.Instance.DefaultValues.RecommendedDefault.PickerDieTypeSelectedIndex;
            Instance.CurrentCalculation.InputForBendCalculation.DieAngle = DefaultValueHelper.Instance.DefaultValues.RecommendedDefault.DieAngle;
            Instance.CurrentCalculation.InputForBendCalculation.PunchRadius_Rk_Unitmm = DefaultValueHelper.Instance.DefaultValues.RecommendedDefault.PunchRadius;
            Instance.CurrentCalculation.InputForBendCalculation.DieWidth_W_Unitmm = DefaultValueHelper.Instance.DefaultValues.RecommendedDefault.DieWidth;
            Instance.CurrentCalculation.InputForBendCalculation.DieRadius_Rd_Unitmm = DefaultValueHelper.Instance.DefaultValues.RecommendedDefault.DieEntryRadius;
            Instance.CurrentCalculation.InputForBendCalculation.TargetBendingAngle = DefaultValueHelper.Instance.DefaultValues.RecommendedDefault.OpeningAngle;
        }
    }
}
