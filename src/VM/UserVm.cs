using System.Collections.Generic;
using SELROZA.BendCalc.Models;
using SELROZA.BendCalc.SharedState;
using SELROZA.BendCalc.Translations;

namespace SELROZA.BendCalc.VM
{
    using BendCalc = global::SELROZA.BendCalc.Resx.BendCalc;

    /// <summary>
    /// The user as Settings shows and edits it: language, unit system, e-mail and names.
    /// </summary>
    public class UserVm : BaseVM
    {
        bool isBusy;

        public User CurrentUser => LocalState.Instance.CurrentUser;

        public bool IsBusy
        {
            get => isBusy;
            set { isBusy = value; OnPropertyChanged(); }
        }

        public List<string> UILanguageChoices => new List<string> { BendCalc.Language_EN, BendCalc.Language_ES, BendCalc.Language_HU, BendCalc.Language_IT };

        public int UILanguageIndex => UILanguageChoices.IndexOf(TranslationHelper.GetLanguageTranslationByCultureInfo(Translator.Instance.ci?.Name));

        public List<string> UnitChoices => new List<string> { BendCalc.MeasurementUnitMetric, BendCalc.MeasurementUnitImperial };

        public void Refresh() => OnPropertyChanged(null);
    }
}
