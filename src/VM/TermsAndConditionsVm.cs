using SELROZA.BendCalc.Models;
using SELROZA.BendCalc.SharedState;

namespace SELROZA.BendCalc.VM
{
    /// <summary>
    /// The terms shown on the terms pages; Continue is enabled only once the box is ticked.
    /// </summary>
    public class TermsAndConditionsVm : BaseVM
    {
        bool isChecked;

        public Terms CurrentTerms => LocalState.Instance.CurrentTerms;

        public bool TermsAndConditionsCheckBoxAgreeToTermsAndConditions_IsChecked
        {
            get => isChecked;
            set
            {
                isChecked = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(TermsAndConditionsBtnContinue_IsEnabled));
            }
        }

        public bool TermsAndConditionsBtnContinue_IsEnabled => isChecked;

        /// <summary>
        /// New terms need a new agreement, so the box starts unticked again.
        /// </summary>
        public void Refresh()
        {
            isChecked = false;
            OnPropertyChanged(null);
        }
    }
}
