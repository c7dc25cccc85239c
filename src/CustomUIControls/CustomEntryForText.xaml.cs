/*
 * A reusable text-entry view combining a header label, an entry with placeholder text and a
 * validation error icon, each driven by a bindable property. Each property's change callback
 * assigns the matching CLR property. Its setter stores the value and, for the header, placeholder
 * and icon, copies it onto the child control, so values set from XAML or bindings reach the inner
 * controls. The entry's validator starts relaxed and is tightened when the entry first receives
 * focus.
 */
using SELROZA.BendCalc;
using SELROZA.BendCalc.Validations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELROZA.BendCalc.CustomUIControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomEntryForText : ContentView
    {
        public CustomEntryForText()
        {
            // Must run first: the named child controls used in this class are created here.
            InitializeComponent();

            //Hack - Do not validate or show error message until entry field has received focus
            EntryValidator.IsCheckEmpty = false;
            EntryValidator.MinLength = 0;
        }

        /// <summary>
        /// Raised when the inner entry gains focus. It switches on the empty check and a
        /// two-character minimum, so the relaxed constructor settings last only until the user
        /// first enters the field; nothing resets them afterwards.
        /// </summary>
        void CustomEntryForTextEntry_Focused(object sender, FocusEventArgs e)
        {
            EntryValidator.IsCheckEmpty = true;
            EntryValidator.MinLength = 2;
        }

        /// <summary>
        /// Two-way, so a validation result written here can flow back to the bound source. The
        /// callback routes changes through the CLR setter, and setting an equal value raises no
        /// further change, so this does not loop.
        /// </summary>
        public static readonly BindableProperty ValidationErrorProperty =
            BindableProperty.Create("ValidationError", typeof(bool), typeof(CustomEntryForText), default(bool), BindingMode.TwoWay,
                propertyChanged: (bo, ov, nv) => (bo as CustomEntryForText).ValidationError = (bool)nv);

        public bool ValidationError
        {
            get { return (bool)GetValue(ValidationErrorProperty); }
            set { SetValue(ValidationErrorProperty, value); }
        }

        /// <summary>
        /// Binding changes pass through the setter below, so the header label's text is updated
        /// along with the stored value.
        /// </summary>
        public static readonly BindableProperty HeaderLabelTextProperty =
            BindableProperty.Create("HeaderLabelText", typeof(string), typeof(CustomEntryForText), string.Empty, BindingMode.OneWay,
                propertyChanged: (bo, ov, nv) => (bo as CustomEntryForText).HeaderLabelText = (string)nv);
        public string HeaderLabelText
        {
            get { return (string)GetValue(HeaderLabelTextProperty); }
            set
            {
                SetValue(HeaderLabelTextProperty, value);
                CustomEntryForTextLblHeader.Text = value;
            }
        }

        public static readonly BindableProperty EntryTextProperty =
            BindableProperty.Create("EntryText", typeof(string), typeof(CustomEntryForText), string.Empty, BindingMode.TwoWay,
                propertyChanged: (bo, ov, nv) => (bo as CustomEntryForText).EntryText = (string)nv);
        /// <summary>
        /// Unlike the other setters, this one updates no child control directly.
        /// </summary>
        public string EntryText
        {
            get { return (string)GetValue(EntryTextProperty); }
            set
            {
                SetValue(EntryTextProperty, value);
            }
        }

        public static readonly BindableProperty EntryPlaceHolderTextProperty =
            BindableProperty.Create("EntryPlaceHolderText", typeof(string), typeof(CustomEntryForText), string.Empty, BindingMode.OneWay,
                propertyChanged: (bo, ov, nv) => (bo as CustomEntryForText).EntryPlaceHolderText = (string)nv);
        /// <summary>
        /// The setter mirrors the value into the inner entry's Placeholder.
        /// </summary>
        public string EntryPlaceHolderText
        {
            get { return (string)GetValue(EntryPlaceHolderTextProperty); }
            set
            {
                SetValue(EntryPlaceHolderTextProperty, value);
                CustomEntryForTextEntry.Placeholder = value;
            }
        }

        public static readonly BindableProperty ImagePathValidationErrorIconProperty =
            BindableProperty.Create("ImagePathValidationErrorIcon", typeof(string), typeof(CustomEntryForText), string.Empty, BindingMode.OneWay,
                propertyChanged: (bo, ov, nv) => (bo as CustomEntryForText).ImagePathValidationErrorIcon = (string)nv);
        /// <summary>
        /// The setter copies the path into the error icon's Source, which turns the string into an
        /// image source.
        /// </summary>
        public string ImagePathValidationErrorIcon
        {
            get { return (string)GetValue(ImagePathValidationErrorIconProperty); }
            set
            {
                SetValue(ImagePathValidationErrorIconProperty, value);
                CustomEntryForTextValidationErrorsIcon.Source = value.ToString();
            }
        }
    }
}
