/*
 * A radio-style option row for Xamarin.Forms that shows an icon, a header label and a description
 * label. It restyles them from two flags: whether the option is selected and whether it is
 * enabled. Each bindable property's change callback copies the incoming value into a matching CLR
 * property, which stores it in a private field, a label, or the bindable store. Every setter that
 * affects appearance then calls UpdateRadioIconAndStyle, which picks one of four icon paths and
 * recomputes the label colours, so the visuals follow the latest flag, colour and path values.
 * Header and description text go straight onto the labels and do not trigger a restyle.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELROZA.BendCalc.CustomUIControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomRadioButton : ContentView
    {
        /// <summary>
        /// InitializeComponent creates the XAML-named elements (IconSelected, RadioButtonHeader,
        /// RadioButtonDescription) that the properties below read and write.
        /// </summary>
        public CustomRadioButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The change callback copies the new value into the auto-property Key, so its getter
        /// returns the last value that arrived through the binding or a direct set, not a GetValue
        /// read. Setting Key directly does not update the bindable store.
        /// </summary>
        public static readonly BindableProperty KeyProperty =
          BindableProperty.Create(propertyName: "Key",
                                  returnType: typeof(int),
                                  declaringType: typeof(CustomRadioButton),
                                  defaultBindingMode: BindingMode.TwoWay,
                                  propertyChanged: (bo, ov, nv) => ((CustomRadioButton)bo).Key = (int)nv,
                                  defaultValue: 0);

        public int Key
        {
            get;
            set;
        }

        /// <summary>
        /// The text callbacks forward straight into the labels, so the label's Text is the only
        /// store, and reading RadioOptionHeaderText returns what the label currently holds.
        /// </summary>
        public static readonly BindableProperty RadioOptionHeaderTextProperty =
          BindableProperty.Create(propertyName: "RadioOptionHeaderText",
                                  returnType: typeof(string),
                                  declaringType: typeof(CustomRadioButton),
                                  defaultBindingMode: BindingMode.TwoWay,
                                  propertyChanged: (bo, ov, nv) => ((CustomRadioButton)bo).RadioOptionHeaderText = (string)nv,
                                  defaultValue: String.Empty);

        public static readonly BindableProperty RadioOptionDescriptionTextProperty =
          BindableProperty.Create(propertyName: "RadioOptionDescriptionText",
                                  returnType: typeof(string),
                                  declaringType: typeof(CustomRadioButton),
                                  defaultBindingMode: BindingMode.TwoWay,
                                  propertyChanged: (bo, ov, nv) => ((CustomRadioButton)bo).RadioOptionDescriptionText = (string)nv,
                                  defaultValue: String.Empty);

        /// <summary>
        /// With OneWayToSource the bound source receives this control's value. The callback still
        /// mirrors any change into IsSelected, which restyles the control.
        /// </summary>
        public static readonly BindableProperty IsSelectedProperty =
          BindableProperty.Create(propertyName: "IsSelected",
                                  returnType: typeof(Boolean),
                                  declaringType: typeof(CustomRadioButton),
                                  defaultBindingMode: BindingMode.OneWayToSource,
                                  propertyChanged: (bo, ov, nv) => ((CustomRadioButton)bo).IsSelected = (Boolean)nv,
                                  defaultValue: false);

        /// <summary>
        /// The registered default is false, but _enabled starts true, so until a value arrives the
        /// control renders in the enabled state.
        /// </summary>
        public static readonly BindableProperty IsRadioBtnEnabledProperty =
          BindableProperty.Create(propertyName: "IsEnabled",
                                  returnType: typeof(Boolean),
                                  declaringType: typeof(CustomRadioButton),
                                  defaultBindingMode: BindingMode.OneWayToSource,
                                  propertyChanged: (bo, ov, nv) => ((CustomRadioButton)bo).IsRadioBtnEnabled = (Boolean)nv,
                                  defaultValue: false);

        /// <summary>
        /// The three colour properties feed private fields through their CLR setters. The default
        /// black is left unchanged by the disabled dimming, since black has saturation 0 and 0
        /// divided by 10 is still 0.
        /// </summary>
        public static readonly BindableProperty TextColorHeaderProperty =
          BindableProperty.Create(propertyName: "TextColorHeader",
                                  returnType: typeof(Color),
                                  declaringType: typeof(CustomRadioButton),
                                  defaultBindingMode: BindingMode.TwoWay,
                                  propertyChanged: (bo, ov, nv) => ((CustomRadioButton)bo).TextColorHeader = (Color)nv,
                                  defaultValue: Color.Black);

        public static readonly BindableProperty TextColorHeaderSelectedProperty =
          BindableProperty.Create(propertyName: "TextColorHeaderSelected",
                                  returnType: typeof(Color),
                                  declaringType: typeof(CustomRadioButton),
                                  defaultBindingMode: BindingMode.TwoWay,
                                  propertyChanged: (bo, ov, nv) => ((CustomRadioButton)bo).TextColorHeaderSelected = (Color)nv,
                                  defaultValue: Color.Black);

        public static readonly BindableProperty TextColorDescriptionProperty =
          BindableProperty.Create(propertyName: "TextColorDescription",
                                  returnType: typeof(Color),
                                  declaringType: typeof(CustomRadioButton),
                                  defaultBindingMode: BindingMode.TwoWay,
                                  propertyChanged: (bo, ov, nv) => ((CustomRadioButton)bo).TextColorDescription = (Color)nv,
                                  defaultValue: Color.Black);

        /// <summary>
        /// The four icon paths live in the bindable store. Each callback calls the CLR setter,
        /// which writes the same value back with SetValue and then restyles, so the icon swaps as
        /// soon as a bound path changes.
        /// </summary>
        public static readonly BindableProperty ImagePathRadiobuttonActiveIconProperty =
          BindableProperty.Create(propertyName: "ImagePathRadiobuttonActiveIcon",
                                  returnType: typeof(string),
                                  declaringType: typeof(CustomRadioButton),
                                  defaultBindingMode: BindingMode.TwoWay,
                                  propertyChanged: (bo, ov, nv) => ((CustomRadioButton)bo).ImagePathRadiobuttonActiveIcon = (string)nv,
                                  defaultValue: string.Empty);
        public static readonly BindableProperty ImagePathRadiobuttonIconProperty =
          BindableProperty.Create(propertyName: "ImagePathRadiobuttonIcon",
                                  returnType: typeof(string),
                                  declaringType: typeof(CustomRadioButton),
                                  defaultBindingMode: BindingMode.TwoWay,
                                  propertyChanged: (bo, ov, nv) => ((CustomRadioButton)bo).ImagePathRadiobuttonIcon = (string)nv,
                                  defaultValue: string.Empty);
        public static readonly BindableProperty ImagePathRadiobuttonActiveDisabledIconProperty =
          BindableProperty.Create(propertyName: "ImagePathRadiobuttonActiveDisabledIcon",
                                  returnType: typeof(string),
                                  declaringType: typeof(CustomRadioButton),
                                  defaultBindingMode: BindingMode.TwoWay,
                                  propertyChanged: (bo, ov, nv) => ((CustomRadioButton)bo).ImagePathRadiobuttonActiveDisabledIcon = (string)nv,
                                  defaultValue: string.Empty);
        
        public static readonly BindableProperty ImagePathRadiobuttonDisabledIconProperty =
          BindableProperty.Create(propertyName: "ImagePathRadiobuttonDisabledIcon",
                                  returnType: typeof(string),
                                  declaringType: typeof(CustomRadioButton),
                                  defaultBindingMode: BindingMode.TwoWay,
                                  propertyChanged: (bo, ov, nv) => ((CustomRadioButton)bo).ImagePathRadiobuttonDisabledIcon = (string)nv,
                                  defaultValue: string.Empty);

        /// <summary>
        /// _selected and _enabled are the two flags UpdateRadioIconAndStyle branches on. In this
        /// class they are changed only through IsSelected and IsRadioBtnEnabled, whose setters
        /// restyle right after storing them.
        /// </summary>
        private bool _selected = false;
        private bool _enabled = true;
        /// <summary>
        /// The header and description colours are kept here and not on the labels, because the
        /// labels show a colour derived from the current state.
        /// </summary>
        private Color _selectedHeaderColor = Color.Black;
        private Color _unselectedHeaderColor = Color.Black;
        private Color _descriptionColor = Color.Black;

        /********************** Properties **********************/
        public bool IsSelected
        {
            get
            {
                return _selected;
            }
            // The flag is stored before SetValue and the restyle so that UpdateRadioIconAndStyle
            // reads the new state. SetValue keeps the bindable value, and with it a OneWayToSource
            // binding, in step when the property is set from code.
            set
            {
                _selected = value;
                SetValue(IsSelectedProperty, value);
                UpdateRadioIconAndStyle();
            }
        }

        public bool IsRadioBtnEnabled
        {
            get
            {
                return _enabled;
            }
            // Same order as IsSelected: field first, then the bindable store, then the restyle
            // that reads _enabled.
            set
            {
                _enabled = value;
                SetValue(IsRadioBtnEnabledProperty, value);
                UpdateRadioIconAndStyle();
            }
        }

        /// <summary>
        /// Changing the text never restyles, because the label colours are set independently of
        /// their text.
        /// </summary>
        public string RadioOptionHeaderText
        {
            get
            {
                return RadioButtonHeader.Text;
            }
            set
            {
                RadioButtonHeader.Text = value;
            }
        }

        public string RadioOptionDescriptionText
        {
            get
            {
                return RadioButtonDescription.Text;
            }
            set
            {
                RadioButtonDescription.Text = value;
            }
        }

        /// <summary>
        /// This is the unselected header colour. TextColorHeaderSelected is used only when
        /// _selected is true. Each colour setter restyles at once, so a colour change shows even
        /// when the state does not change.
        /// </summary>
        public Color TextColorHeader
        {
            get
            {
                return _unselectedHeaderColor;
            }
            set
            {
                _unselectedHeaderColor = value;
                UpdateRadioIconAndStyle();
            }
        }

        public Color TextColorHeaderSelected
        {
            get
            {
                return _selectedHeaderColor;
            }
            set
            {
                _selectedHeaderColor = value;
                UpdateRadioIconAndStyle();
            }
        }

        /// <summary>
        /// The description colour is used in all four states, dimmed only when disabled.
        /// </summary>
        public Color TextColorDescription
        {
            get
            {
                return _descriptionColor;
            }
            set
            {
                _descriptionColor = value;
                UpdateRadioIconAndStyle();
            }
        }

        /// <summary>
        /// Reads go through GetValue, so UpdateRadioIconAndStyle always uses whatever path the
        /// bindable store holds at that moment.
        /// </summary>
        public string ImagePathRadiobuttonActiveIcon
        {
            get
            {
                return (string)GetValue(ImagePathRadiobuttonActiveIconProperty);
            }
            set
            {
                SetValue(ImagePathRadiobuttonActiveIconProperty, value);
                UpdateRadioIconAndStyle();
            }
        }

        public string ImagePathRadiobuttonIcon
        {
            get
            {
                return (string)GetValue(ImagePathRadiobuttonIconProperty);
            }
            set
            {
                SetValue(ImagePathRadiobuttonIconProperty, value);
                UpdateRadioIconAndStyle();
            }
        }

        public string ImagePathRadiobuttonActiveDisabledIcon
        {
            get
            {
                return (string)GetValue(ImagePathRadiobuttonActiveDisabledIconProperty);
            }
            set
            {
                SetValue(ImagePathRadiobuttonActiveDisabledIconProperty, value);
                UpdateRadioIconAndStyle();
            }
        }
        public string ImagePathRadiobuttonDisabledIcon
        {
            get
            {
                return (string)GetValue(ImagePathRadiobuttonDisabledIconProperty);
            }
            set
            {
                SetValue(ImagePathRadiobuttonDisabledIconProperty, value);
                UpdateRadioIconAndStyle();
            }
        }

        /// <summary>
        /// Chooses the icon and both label colours from the four combinations of _enabled and
        /// _selected. Paths come from the bindable store and colours from the private fields, so it
        /// can run after any single one of them changes without the others being reset.
        /// </summary>
        private void UpdateRadioIconAndStyle()
        {
            if (_enabled)
            {
                if (_selected)
                {
                    IconSelected.Source = ImagePathRadiobuttonActiveIcon;
                    RadioButtonHeader.TextColor = _selectedHeaderColor;
                    // The description colour is the same in both enabled cases; only the header
                    // colour follows selection.
                    RadioButtonDescription.TextColor = TextColorDescription;
                    
                }
                else
                {
                    IconSelected.Source = ImagePathRadiobuttonIcon;
                    RadioButtonHeader.TextColor = TextColorHeader;
                    RadioButtonDescription.TextColor = TextColorDescription;
                }
            }
            else
            {
                if (_selected)
                {
                    IconSelected.Source = ImagePathRadiobuttonActiveDisabledIcon;
                    // Disabled states keep hue and luminosity but cut saturation to a tenth. For
                    // example, a header colour with saturation 0.6 is drawn at 0.06, close to
                    // grey.
                    RadioButtonHeader.TextColor = _selectedHeaderColor.WithSaturation(_selectedHeaderColor.Saturation / 10d);
                    RadioButtonDescription.TextColor = TextColorDescription.WithSaturation(TextColorDescription.Saturation / 10d);
                }
                else
                {
                    // The disabled unselected state pairs the disabled icon with the dimmed
                    // unselected header colour, mirroring the enabled branch.
                    IconSelected.Source = ImagePathRadiobuttonDisabledIcon;
                    RadioButtonHeader.TextColor = _unselectedHeaderColor.WithSaturation(_unselectedHeaderColor.Saturation / 10d);
                    RadioButtonDescription.TextColor = TextColorDescription.WithSaturation(TextColorDescription.Saturation / 10d);
                }
            }
        }

    }
}
