using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace SELROZA.BendCalc.VM
{
    /// <summary>
    /// Raises PropertyChanged for the view models; a null name refreshes every binding.
    /// </summary>
    public abstract class BaseVM : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
