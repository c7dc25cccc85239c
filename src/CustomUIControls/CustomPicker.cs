using Xamarin.Forms;

namespace SELROZA.BendCalc.CustomUIControls
{
    /// <summary>
    /// A picker that shows an image (the drop-down arrow) beside its selection.
    /// </summary>
    public class CustomPicker : Picker
    {
        public static readonly BindableProperty ImageProperty = BindableProperty.Create(nameof(Image), typeof(string), typeof(CustomPicker), string.Empty);

        public string Image { get => (string)GetValue(ImageProperty); set => SetValue(ImageProperty, value); }
    }
}
