using System.Collections.ObjectModel;
using SELROZA.BendCalc.Models;
using SELROZA.BendCalc.SharedState;

namespace SELROZA.BendCalc.VM
{
    /// <summary>
    /// The calculations stored on the device, as the front page lists them.
    /// </summary>
    public class FrontPageVM : BaseVM
    {
        public ObservableCollection<Calculation> StoredCalculations => LocalState.Instance.StoredCalculations;

        public bool FrontPageStackLayoutStoredCalculations_IsVisible => StoredCalculations?.Count > 0;

        public void Refresh() => OnPropertyChanged(null);
    }
}
