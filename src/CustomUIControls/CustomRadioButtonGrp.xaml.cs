/*
 * Shows a group of CustomRadioButton controls built from a list of strings and keeps at most one
 * of them marked as selected. Setting ItemsSource rebuilds the buttons inside RadioButtonGroup,
 * each keyed by its position. SelectedIndex, the enabled flag, the text colours and the icon paths
 * are copied into each new button and pushed to existing ones when they change. A tap on an
 * enabled button selects it and writes its key to SelectedIndex, which binds two-way so the choice
 * reaches the binding source.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELROZA.BendCalc.CustomUIControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomRadioButtonGrp : ContentView
    {
        /// <summary>
        /// Current buttons in display order. The collection is replaced, not cleared, on every
        /// ItemsSource change, so a reference taken earlier goes stale.
        /// </summary>
        public ObservableCollection<CustomRadioButton> RadioButtons;
        /// <summary>
        /// Backing fields for the three colour properties, whose getters read these instead of
        /// GetValue; new buttons take their colours from here.
        /// </summary>
        Color _textColorHeader = Color.Black;
        Color _textColorHeaderSelected = Color.Black;
        Color _textColorDescription = Color.Black;

        /// <summary>
        /// The default empty list fires no change callback, so no buttons exist until ItemsSource
        /// is set. The callback calls the CLR setter to rebuild; that setter's SetValue stores an
        /// equal value and raises no second change.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            propertyName: "ItemsSource",
            returnType: typeof(IEnumerable<string>),
            declaringType: typeof(CustomRadioButtonGrp),
            defaultValue: new List<string>(),
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bo, ov, nv) => ((CustomRadioButtonGrp)bo).ItemsSource = ((IEnumerable<string>)nv)
        );

        public CustomRadioButtonGrp()
        {
            InitializeComponent();
            // RadioButtons has no field initializer; every setter below loops over it and relies
            // on this assignment having run.
            RadioButtons = new ObservableCollection<CustomRadioButton>();
        }

        public IEnumerable ItemsSource
        {
            get
            {
                return (IEnumerable)GetValue(ItemsSourceProperty);
            }
            set
            {
                SetValue(ItemsSourceProperty, value);
                RadioButtons = new ObservableCollection<CustomRadioButton>();
                // Old buttons, together with their tap handlers, are removed from the layout
                // before the new ones are built.
                RadioButtonGroup.Children.Clear();

                int counter = 0;
                // A null list throws here; a null item throws at the Split call, and a non-string
                // item throws InvalidCastException at the cast.
                foreach (object item in value)
                {
                    // Each item reads as header;description. Steel;Mild gives header Steel and
                    // description Mild, Steel alone gives an empty description, and any parts
                    // after the second are ignored.
                    string[] itemValues = ((string)item).Split(';');
                    if (itemValues.Length > 0)
                    {
                        string radioOptionText = string.IsNullOrEmpty(itemValues[0]) ? "" : itemValues[0];
                        string radioOptionDescription = "";
                        if (itemValues.Length > 1)
                            radioOptionDescription = string.IsNullOrEmpty(itemValues[1]) ? "" : itemValues[1];

                        TapGestureRecognizer myTap = new TapGestureRecognizer();
                        // The handler reads RadioButtons when the tap happens, so it works on the
                        // buttons current at that moment.
                        myTap.Tapped += (object sender, System.EventArgs e) => {
                            CustomRadioButton rb = (CustomRadioButton)sender;
                            if (rb.IsRadioBtnEnabled) //check here because the gesture recognizer may fire this event even when the widget is disabled
                            {
                                foreach (var itm in RadioButtons)
                                {
                                    itm.IsSelected = false;
                                }
                                // Clearing every button first keeps at most one selected; setting
                                // SelectedIndex then pushes the key out through the two-way
                                // binding.
                                rb.IsSelected = true;
                                SelectedIndex = rb.Key;
                            }
                        };

                        // Key is the item's position, the same index SelectedIndex uses: with
                        // three items and SelectedIndex 1, only the second button starts selected.
                        // The group's current colours, icons and enabled flag are copied in, so
                        // these may be set before or after ItemsSource.
                        CustomRadioButton crb = new CustomRadioButton()
                        {
                            Key = counter,
                            IsSelected = (counter == SelectedIndex),
                            IsRadioBtnEnabled = IsRadioBtnGrpEnabled,
                            RadioOptionHeaderText = radioOptionText,
                            RadioOptionDescriptionText = radioOptionDescription,
                            TextColorHeader = _textColorHeader,
                            TextColorHeaderSelected = _textColorHeaderSelected,
                            TextColorDescription = _textColorDescription,
                            ImagePathRadiobuttonActiveIcon = ImagePathRadiobuttonActiveIcon,
                            ImagePathRadiobuttonIcon = ImagePathRadiobuttonIcon,
                            ImagePathRadiobuttonActiveDisabledIcon = ImagePathRadiobuttonActiveDisabledIcon,
                            ImagePathRadiobuttonDisabledIcon = ImagePathRadiobuttonDisabledIcon
                        };
                        // The recognizer is attached to the button itself, which is why the
                        // handler can cast sender to CustomRadioButton.
                        crb.GestureRecognizers.Add(myTap);
                        counter++;
                        RadioButtons.Add(crb);
                    }
                }
                // Buttons join the layout only after the whole list is parsed, in item order.
                foreach (var item in RadioButtons)
                {
                    RadioButtonGroup.Children.Add(item);
                }
            }
        }

        /// <summary>
        /// Two-way by default, so taps update the bound source; the default 0 selects the first
        /// button once items exist.
        /// </summary>
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create( 
            propertyName: "SelectedIndex",
            returnType: typeof(int),
            declaringType: typeof(CustomRadioButtonGrp),
            defaultValue: 0,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bo, ov, nv) => ((CustomRadioButtonGrp)bo).SelectedIndex = ((int)nv)
        );

        public int SelectedIndex
        {
            get
            {
                return (int)GetValue(SelectedIndexProperty);
            }
            set
            {
                SetValue(SelectedIndexProperty, value);

                // Marks only the button whose key matches; an index outside 0 to count-1, such as
                // 5 with three items or -1, leaves none selected.
                foreach (var rb in RadioButtons)
                {
                    if (SelectedIndex == rb.Key)
                        rb.IsSelected = true;
                    else
                        rb.IsSelected = false;
                }
            }
        }

        /// <summary>
        /// The colour properties keep their value in the fields above. A direct assignment updates
        /// the field and the buttons but not the stored bindable value, while a binding updates
        /// both through this callback.
        /// </summary>
        public static readonly BindableProperty TextColorHeaderProperty = BindableProperty.Create(
            propertyName: "TextColorHeader",
            returnType: typeof(Color),
            declaringType: typeof(CustomRadioButtonGrp),
            defaultValue: Color.Black,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bo, ov, nv) => ((CustomRadioButtonGrp)bo).TextColorHeader = ((Color)nv)
        );

        public Color TextColorHeader
        {
            get
            {
                return _textColorHeader;
            }
            set
            {
                _textColorHeader = value;
                foreach (var rb in RadioButtons)
                {
                    rb.TextColorHeader = _textColorHeader; 
                }
            }
        }

        public static readonly BindableProperty TextColorHeaderSelectedProperty = BindableProperty.Create(
            propertyName: "TextColorHeaderSelected",
            returnType: typeof(Color),
            declaringType: typeof(CustomRadioButtonGrp),
            defaultValue: Color.Black,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bo, ov, nv) => ((CustomRadioButtonGrp)bo).TextColorHeaderSelected = ((Color)nv)
        );

        public Color TextColorHeaderSelected
        {
            get
            {
                return _textColorHeaderSelected;
            }
            set
            {
                _textColorHeaderSelected = value;
                foreach (var rb in RadioButtons)
                {
                    rb.TextColorHeaderSelected = _textColorHeaderSelected;
                }
            }
        }

        public static readonly BindableProperty TextColorDescriptionProperty = BindableProperty.Create(
            propertyName: "TextColorDescription",
            returnType: typeof(Color),
            declaringType: typeof(CustomRadioButtonGrp),
            defaultValue: Color.Black,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bo, ov, nv) => ((CustomRadioButtonGrp)bo).TextColorDescription = ((Color)nv)
        );

        public Color TextColorDescription
        {
            get
            {
                return _textColorDescription;
            }
            set
            {
                _textColorDescription = value;
                foreach (var rb in RadioButtons)
                {
                    rb.TextColorDescription = _textColorDescription;
                }
            }
        }

        /// <summary>
        /// Each icon path is stored with SetValue and copied to every existing button; buttons
        /// built later pick it up in the ItemsSource setter.
        /// </summary>
        public static readonly BindableProperty ImagePathRadiobuttonActiveIconProperty = BindableProperty.Create(
            propertyName: "ImagePathRadiobuttonActiveIcon",
            returnType: typeof(string),
            declaringType: typeof(CustomRadioButtonGrp),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bo, ov, nv) => ((CustomRadioButtonGrp)bo).ImagePathRadiobuttonActiveIcon = ((string)nv)
        );

        public string ImagePathRadiobuttonActiveIcon
        {
            get
            {
                return (string) GetValue(ImagePathRadiobuttonActiveIconProperty);
            }
            set
            {
                SetValue(ImagePathRadiobuttonActiveIconProperty, value);
                foreach (var rb in RadioButtons)
                {
                    rb.ImagePathRadiobuttonActiveIcon = value;
                }
            }
        }

        public static readonly BindableProperty ImagePathRadiobuttonIconProperty = BindableProperty.Create(
            propertyName: "ImagePathRadiobuttonIcon",
            returnType: typeof(string),
            declaringType: typeof(CustomRadioButtonGrp),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bo, ov, nv) => ((CustomRadioButtonGrp)bo).ImagePathRadiobuttonIcon = ((string)nv)
        );

        public string ImagePathRadiobuttonIcon
        {
            get
            {
                return (string) GetValue(ImagePathRadiobuttonIconProperty);
            }
            set
            {
                SetValue(ImagePathRadiobuttonIconProperty, value);
                foreach (var rb in RadioButtons)
                {
                    rb.ImagePathRadiobuttonIcon = value;
                }
            }
        }

        public static readonly BindableProperty ImagePathRadiobuttonActiveDisabledIconProperty = BindableProperty.Create(
            propertyName: "ImagePathRadiobuttonActiveDisabledIcon",
            returnType: typeof(string),
            declaringType: typeof(CustomRadioButtonGrp),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bo, ov, nv) => ((CustomRadioButtonGrp)bo).ImagePathRadiobuttonActiveDisabledIcon = ((string)nv)
        );

        public string ImagePathRadiobuttonActiveDisabledIcon
        {
            get
            {
                return (string) GetValue(ImagePathRadiobuttonActiveDisabledIconProperty);
            }
            set
            {
                SetValue(ImagePathRadiobuttonActiveDisabledIconProperty, value);
                foreach (var rb in RadioButtons)
                {
                    rb.ImagePathRadiobuttonActiveDisabledIcon = value;
                }
            }
        }

        public static readonly BindableProperty ImagePathRadiobuttonDisabledIconProperty = BindableProperty.Create(
            propertyName: "ImagePathRadiobuttonDisabledIcon",
            returnType: typeof(string),
            declaringType: typeof(CustomRadioButtonGrp),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bo, ov, nv) => ((CustomRadioButtonGrp)bo).ImagePathRadiobuttonDisabledIcon = ((string)nv)
        );

        public string ImagePathRadiobuttonDisabledIcon
        {
            get
            {
                return (string) GetValue(ImagePathRadiobuttonDisabledIconProperty);
            }
            set
            {
                SetValue(ImagePathRadiobuttonDisabledIconProperty, value);
                foreach (var rb in RadioButtons)
                {
                    rb.ImagePathRadiobuttonDisabledIcon = value;
                }
            }
        }

        /// <summary>
        /// The default true leaves buttons tappable. False is copied to every button, and the tap
        /// handler then ignores taps on them.
        /// </summary>
        public static readonly BindableProperty IsRadioBtnGrpEnabledProperty = BindableProperty.Create(
            propertyName: "IsRadioBtnGrpEnabled",
            returnType: typeof(bool),
            declaringType: typeof(CustomRadioButtonGrp),
            defaultValue: true,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bo, ov, nv) => ((CustomRadioButtonGrp)bo).IsRadioBtnGrpEnabled = ((bool)nv)
        );

        public bool IsRadioBtnGrpEnabled
        {
            get
            {
                return (bool) GetValue(IsRadioBtnGrpEnabledProperty);
            }
            set
            {
                SetValue(IsRadioBtnGrpEnabledProperty, value);
                // Buttons built later read this value in the ItemsSource setter, so it does not
                // matter whether it is set before or after the items.
                foreach (var rb in RadioButtons)
                {
                    rb.IsRadioBtnEnabled = value;
                }
            }
        }
    }
}
