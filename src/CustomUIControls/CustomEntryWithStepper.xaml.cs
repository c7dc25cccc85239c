/*
 * Implements a reusable numeric input made of a header label, an entry with a unit label,
 * minus/plus stepper frames, a validation-error icon and an optional info icon that opens a help
 * popup. Each bindable property's propertyChanged callback writes the new value back through the
 * CLR setter, and those setters copy it onto the named XAML children or onto EntryValidator's
 * limits. Stepper taps first play a short colour flash on the tapped frame, then change
 * StepperValue within a margin of three increments beyond the minimum and maximum, never below
 * zero. The info tap chooses a popup page by matching InfoDialogPage against a fixed set of names.
 */
using Rg.Plugins.Popup.Services;
using SELROZA.BendCalc.ErrorHandling;
using SELROZA.BendCalc.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELROZA.BendCalc.CustomUIControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomEntryWithStepper : ContentView
    {
        public static readonly BindableProperty ValidationErrorProperty = BindableProperty.Create(nameof(ValidationError), typeof(bool), typeof(CustomEntryWithStepper), false, BindingMode.TwoWay, propertyChanged: (bo, ov, nv) => (bo as CustomEntryWithStepper).ValidationError = (bool)nv);
        public bool ValidationError { get => (bool)GetValue(ValidationErrorProperty); set => SetValue(ValidationErrorProperty, value); }

        /// <summary>
        /// The callback routes bound values through the setter so the header label follows
        /// bindings; setting the same value again through SetValue does not raise propertyChanged a
        /// second time, so this does not loop.
        /// </summary>
        public static readonly BindableProperty HeaderLabelTextProperty = BindableProperty.Create(nameof(HeaderLabelText), typeof(string), typeof(CustomEntryWithStepper), string.Empty, BindingMode.OneWay, null, propertyChanged: (bo, ov, nv) => (bo as CustomEntryWithStepper).HeaderLabelText = (string)nv);
        public string HeaderLabelText { get => (string)GetValue(HeaderLabelTextProperty); set { SetValue(HeaderLabelTextProperty, value); CustomEntryWithStepperLblHeader.Text = value; } }

        public static readonly BindableProperty EntryTextProperty = BindableProperty.Create(nameof(EntryText), typeof(string), typeof(CustomEntryWithStepper), string.Empty, BindingMode.TwoWay, null, propertyChanged: (bo, ov, nv) => (bo as CustomEntryWithStepper).EntryText = (string)nv);
        /// <summary>
        /// Writes only when the text differs, so echoing a value back from the callback or a
        /// two-way binding does not store it again.
        /// </summary>
        public string EntryText { get => (string)GetValue(EntryTextProperty); set { if ((string)GetValue(EntryTextProperty) != value) { SetValue(EntryTextProperty, value); } } }

        public static readonly BindableProperty EntryUnitTextProperty = BindableProperty.Create(nameof(EntryUnitText), typeof(string), typeof(CustomEntryWithStepper), string.Empty, BindingMode.OneWay, null, propertyChanged: (bo, ov, nv) => (bo as CustomEntryWithStepper).EntryUnitText = (string)nv);
        public string EntryUnitText { get => (string)GetValue(EntryUnitTextProperty); set { SetValue(EntryUnitTextProperty, value); CustomEntryWithStepperUnitLbl.Text = value; } }

        public static readonly BindableProperty StepperIncrementProperty = BindableProperty.Create(nameof(StepperIncrement), typeof(double), typeof(CustomEntryWithStepper), 1.0d, BindingMode.OneWay, null, propertyChanged: (bo, ov, nv) => (bo as CustomEntryWithStepper).StepperIncrement = (double)nv);
        public double StepperIncrement { get => (double)GetValue(StepperIncrementProperty); set { SetValue(StepperIncrementProperty, value); } }

        public static readonly BindableProperty MaximumStepperValueProperty = BindableProperty.Create(nameof(MaximumStepperValue), typeof(double), typeof(CustomEntryWithStepper), 1.0d, BindingMode.OneWay, null, propertyChanged: (bo, ov, nv) => (bo as CustomEntryWithStepper).MaximumStepperValue = (double)nv);
        /// <summary>
        /// The maximum is also handed to EntryValidator, so typed values are checked against the
        /// same bound that limits the plus stepper.
        /// </summary>
        public double MaximumStepperValue { get => (double)GetValue(MaximumStepperValueProperty); set { SetValue(MaximumStepperValueProperty, value); EntryValidator.MaxValue = value; } }

        public static readonly BindableProperty MinimumStepperValueProperty = BindableProperty.Create(nameof(MinimumStepperValue), typeof(double), typeof(CustomEntryWithStepper), 0.0d, BindingMode.OneWay, null, propertyChanged: (bo, ov, nv) => (bo as CustomEntryWithStepper).MinimumStepperValue = (double)nv);
        public double MinimumStepperValue { get => (double)GetValue(MinimumStepperValueProperty); set { SetValue(MinimumStepperValueProperty, value); EntryValidator.MinValue = value; } }

        public static readonly BindableProperty StepperValueProperty = BindableProperty.Create(nameof(StepperValue), typeof(double), typeof(CustomEntryWithStepper), 0.0d, BindingMode.TwoWay, null, propertyChanged: (bo, ov, nv) => (bo as CustomEntryWithStepper).StepperValue = (double)nv);
        public double StepperValue { get => (double)GetValue(StepperValueProperty); set { SetValue(StepperValueProperty, value); } }

        public static readonly BindableProperty ImagePathValidationErrorIconProperty = BindableProperty.Create(nameof(ImagePathValidationErrorIcon), typeof(string), typeof(CustomEntryWithStepper), string.Empty, BindingMode.OneWay, null, propertyChanged: (bo, ov, nv) => (bo as CustomEntryWithStepper).ImagePathValidationErrorIcon = (string)nv);
        /// <summary>
        /// The string is converted implicitly to an ImageSource when assigned to the icon's Source.
        /// </summary>
        public string ImagePathValidationErrorIcon { get => (string)GetValue(ImagePathValidationErrorIconProperty); set { SetValue(ImagePathValidationErrorIconProperty, value); CustomEntryWithStepperValidationErrorsIcon.Source = value.ToString(); } }

        public static readonly BindableProperty InfoDialogPageProperty = BindableProperty.Create(nameof(InfoDialogPage), typeof(string), typeof(CustomEntryWithStepper), string.Empty, BindingMode.OneWay, propertyChanged: (bo, ov, nv) => (bo as CustomEntryWithStepper).InfoDialogPage = (string)nv);
        /// <summary>
        /// A non-blank page name reveals the info icon; a blank or null name leaves the icon's
        /// visibility unchanged, so it is never hidden again here.
        /// </summary>
        public string InfoDialogPage { get => (string)GetValue(InfoDialogPageProperty); set { SetValue(InfoDialogPageProperty, value); if (!string.IsNullOrWhiteSpace(value)) { CustomEntryWithStepperInfoIcon.IsVisible = true; } } }

        public CustomEntryWithStepper()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Matches the page name case-insensitively against the known info pages and pushes the
        /// matching popup without animation; any other name, including the empty default, opens
        /// nothing.
        /// </summary>
        private async void OpenInfoDialog_Tapped(object sender, EventArgs e)
        {
            if(InfoDialogPage.Equals("InfoBendLength", StringComparison.CurrentCultureIgnoreCase ))
            {
                await PopupNavigation.Instance.PushAsync(new InfoBendLength(), false);
            }
            else if (InfoDialogPage.Equals("InfoDieAngle", StringComparison.CurrentCultureIgnoreCase))
            {
                await PopupNavigation.Instance.PushAsync(new InfoDieAngle(), false);
            }
            else if (InfoDialogPage.Equals("InfoDieEntryRadius", StringComparison.CurrentCultureIgnoreCase))
            {
                await PopupNavigation.Instance.PushAsync(new InfoDieEntryRadius(), false);
            }
            else if (InfoDialogPage.Equals("InfoDieWidth", StringComparison.CurrentCultureIgnoreCase))
            {
                await PopupNavigation.Instance.PushAsync(new InfoDieWidth(), false);
            }
            else if (InfoDialogPage.Equals("InfoOpeningAngle", StringComparison.CurrentCultureIgnoreCase))
            {
                await PopupNavigation.Instance.PushAsync(new InfoOpeningAngle(), false);
            }
            else if (InfoDialogPage.Equals("InfoPunchRadius", StringComparison.CurrentCultureIgnoreCase))
            {
                await PopupNavigation.Instance.PushAsync(new InfoPunchRadius(), false);
            }
        }

        /// <summary>
        /// Plays the press animation, then steps down only if the result stays at or above zero and
        /// no more than three increments below MinimumStepperValue. Example: Min 1, increment 0.5,
        /// value 0.5 gives 0, because 0 ≥ 0 and 0 ≥ -0.5; the next tap would give -0.5 and is
        /// refused.
        /// </summary>
        private void StepperMinus_Tapped(object sender, EventArgs e)
        {
            AnimateTap(StepperFrameMinus);

            if (StepperValue - StepperIncrement >= 0.0d)
            {
                if (StepperValue - StepperIncrement >= (MinimumStepperValue - (3d * StepperIncrement)))
                {
                    // The arithmetic is done in decimal so repeated steps do not drift. In double,
                    // 0.1 + 0.2 gives 0.30000000000000004, while the decimal sum converts back to
                    // 0.3.
                    StepperValue = (double)((decimal)StepperValue - (decimal)StepperIncrement);
                }
            }
        }

        /// <summary>
        /// Allows values up to three increments above MaximumStepperValue, with no check against
        /// the minimum. Example: Max 10, increment 1 lets the value reach 13; from 13 the sum 14
        /// exceeds 13 and the tap is ignored.
        /// </summary>
        private void StepperPlus_Tapped(object sender, EventArgs e)
        {
            AnimateTap(StepperFramePlus);

            if (StepperValue + StepperIncrement <= (MaximumStepperValue + (3d * StepperIncrement)))
            {
                // Uses the same decimal round trip as the minus stepper to keep step results
                // exact.
                StepperValue = (double)((decimal)StepperValue + (decimal)StepperIncrement);
            }
        }

        /// <summary>
        /// Flashes the tapped frame by briefly swapping its background and label colours. The
        /// target must be a Frame, because the cast fails for any other view; that exception and
        /// any other here go to SELROZAErrorHandling.
        /// </summary>
        private void AnimateTap(View target)
        {
            try
            {
                // Captured by the animation callbacks: frames paint pressed colours while it is 0
                // and original colours once the finished callback has incremented it.
                int repeatCount = 0;

                var PressedDownBackGroundColor = Color.FromRgb(0, 38, 100);
                var PressedDownTextColor = Color.FromRgb(255, 255, 255);

                var OriginalBackGroundColor = Color.FromRgb(255, 255, 255);
                var OriginalLabelTextColor = Color.FromRgb(0, 38, 100);

                if (target == null) return;

                var FrameContent = ((Frame)target).Content;
                Label FrameContentLabel = null;

                // Only an exact Label match is recoloured; a subclass of Label or any other
                // content keeps its text colour and only the background changes.
                if (FrameContent.GetType() == typeof(Label))
                {
                    FrameContentLabel = FrameContent as Label;
                }

                // Stops any running flash with the same name first, so quick repeated taps restart
                // the effect instead of running two animations at once.
                target.AbortAnimation("changeBG");
                target.Animate("changeBG", new Animation(val =>
                {
                    if (repeatCount == 0)
                    {
                        if (FrameContentLabel != null)
                        {
                            FrameContentLabel.TextColor = PressedDownTextColor;
                        }

                        target.BackgroundColor = PressedDownBackGroundColor;
                    }
                    else
                    {
                        if (FrameContentLabel != null)
                        {
                            FrameContentLabel.TextColor = OriginalLabelTextColor;
                        }

                        target.BackgroundColor = OriginalBackGroundColor;
                    }
                }), 16, 50, finished: (val, b) => repeatCount++, repeat: () => repeatCount < 1);
            }
            catch (Exception e)
            {
                SELROZAErrorHandling.HandleException(e, true);
            }
        }
    }
}
