/*
 * The inner check box and label are bound to this view's own properties, so the view is the single
 * source of state and the inner controls only mirror it.
 */
using Xamarin.Forms;

namespace SELROZA.BendCalc.CustomUIControls
{
    /// <summary>
    /// A check box with its text beside it; tapping it toggles IsChecked.
    /// </summary>
    public class CustomCheckBox : ContentView
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(CustomCheckBox), string.Empty);
        /// <summary>
        /// TwoWay by default, so a binding on IsChecked gets the value written back when a tap
        /// flips it.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(CustomCheckBox), false, BindingMode.TwoWay);

        /// <summary>
        /// InputTransparent lets taps pass through the box to the recognizer on this view, which is
        /// the only place IsChecked is toggled.
        /// </summary>
        readonly CheckBox box = new CheckBox { InputTransparent = true };
        readonly Label label = new Label { VerticalTextAlignment = TextAlignment.Center };

        public CustomCheckBox()
        {
            box.SetBinding(CheckBox.IsCheckedProperty, new Binding(nameof(IsChecked), source: this));
            label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { box, label } };
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) => IsChecked = !IsChecked;
            GestureRecognizers.Add(tap);
        }

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public bool IsChecked { get => (bool)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
        public string Type { get; set; }
        /// <summary>
        /// Color and TextColor pass straight to the inner controls and are plain properties, so
        /// they cannot be targets of a binding.
        /// </summary>
        public Color Color { get => box.Color; set => box.Color = value; }
        public Color TextColor { get => label.TextColor; set => label.TextColor = value; }
    }
}
