/*
 * A labelled numeric input control with a unit label, minus and plus stepper buttons, an optional
 * info icon and a validation frame. Each bindable property's change callback reassigns the
 * matching CLR property, whose setter copies the value into named XAML elements or into
 * EntryValidator. Assigning CustomValidation chooses one of three description panels, recolors the
 * frame border and updates ValidationError. The stepper handlers move StepperValue by
 * StepperIncrement within a band of three increments beyond the minimum and maximum, and
 * AnimateTap briefly inverts the tapped button's colors. The constructor records the frame's
 * border color so the AllOK case can restore it.
 */
using SELROZA.BendCalc.BendCalc.BL;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;

namespace SELROZA.BendCalc.CustomUIControls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CustomValidationEntryWithStepper : ContentView
	{
		/// <summary>
		/// Read once in the constructor after InitializeComponent; the AllOK branch writes it back
		/// so a warning or error border does not remain after the input becomes valid again.
		/// </summary>
		Color originalOutlineColor;

		#region Data Bindings
		/// <summary>
		/// Every callback in this region casts the bindable object and calls the CLR setter, so
		/// that setter's side effects also run when a binding or style sets the value. Inside the
		/// setter, SetValue with the value already stored does not raise the callback again, which
		/// ends the loop.
		/// </summary>
		public static readonly BindableProperty ValidationErrorProperty =
		BindableProperty.Create("ValidationError", typeof(bool), typeof(CustomValidationEntryWithStepper), false, BindingMode.TwoWay, null,
			(bo, ov, nv) => { ((CustomValidationEntryWithStepper)bo).ValidationError = (bool)nv; }, null);

		/// <summary>
		/// TwoWay with a null default; the setter reads value.Type, so the first meaningful
		/// assignment has to be a non-null validation object.
		/// </summary>
		public static readonly BindableProperty CustomValidationProperty =
		BindableProperty.Create("CustomValidation", typeof(BendcalcValidation), typeof(CustomValidationEntryWithStepper), null, BindingMode.TwoWay, null,
			(bo, ov, nv) => { ((CustomValidationEntryWithStepper)bo).CustomValidation = (BendcalcValidation)nv; }, null);

		public static readonly BindableProperty HeaderLabelTextProperty =
		BindableProperty.Create("HeaderLabelText", typeof(string), typeof(CustomValidationEntryWithStepper), string.Empty, BindingMode.OneWay, null,
			(bo, ov, nv) => { ((CustomValidationEntryWithStepper)bo).HeaderLabelText = (string)nv; }, null);

		public static readonly BindableProperty EntryTextProperty =
		BindableProperty.Create("EntryText", typeof(string), typeof(CustomValidationEntryWithStepper), string.Empty, BindingMode.TwoWay, null,
			(bo, ov, nv) => { ((CustomValidationEntryWithStepper)bo).EntryText = (string)nv; }, null);

		public static readonly BindableProperty EntryUnitTextProperty =
		BindableProperty.Create("EntryUnitText", typeof(string), typeof(CustomValidationEntryWithStepper), string.Empty, BindingMode.OneWay, null,
			(bo, ov, nv) => { ((CustomValidationEntryWithStepper)bo).EntryUnitText = (string)nv; }, null);

		/// <summary>
		/// Default 1.0. This sets both the size of one tap and the width of the band beyond the
		/// limits, which is three increments.
		/// </summary>
		public static readonly BindableProperty StepperIncrementProperty =
		BindableProperty.Create("StepperIncrement", typeof(double), typeof(CustomValidationEntryWithStepper), 1.0, BindingMode.OneWay, null,
			(bo, ov, nv) => { ((CustomValidationEntryWithStepper)bo).StepperIncrement = (double)nv; }, null);

		/// <summary>
		/// The defaults of 1.0 for the maximum and 0.0 for the minimum apply until a binding
		/// supplies real limits.
		/// </summary>
		public static readonly BindableProperty MaximumStepperValueProperty =
		BindableProperty.Create("MaximumStepperValue", typeof(double), typeof(CustomValidationEntryWithStepper), 1.0, BindingMode.OneWay, null,
			(bo, ov, nv) => { ((CustomValidationEntryWithStepper)bo).MaximumStepperValue = (double)nv; }, null);

		public static readonly BindableProperty MinimumStepperValueProperty =
		BindableProperty.Create("MinimumStepperValue", typeof(double), typeof(CustomValidationEntryWithStepper), 0.0, BindingMode.OneWay, null,
			(bo, ov, nv) => { ((CustomValidationEntryWithStepper)bo).MinimumStepperValue = (double)nv; }, null);

		public static readonly BindableProperty StepperValueProperty =
		BindableProperty.Create("StepperValue", typeof(double), typeof(CustomValidationEntryWithStepper), 0.0, BindingMode.TwoWay, null,
			(bo, ov, nv) => { ((CustomValidationEntryWithStepper)bo).StepperValue = (double)nv; }, null);

		public static readonly BindableProperty ImagePathValidationErrorIconProperty =
		BindableProperty.Create("ImagePathValidationErrorIcon", typeof(string), typeof(CustomValidationEntryWithStepper), string.Empty, BindingMode.OneWay, null,
			(bo, ov, nv) => { ((CustomValidationEntryWithStepper)bo).ImagePathValidationErrorIcon = (string)nv; }, null);

		public static readonly BindableProperty InfoDialogPageProperty =
		BindableProperty.Create("InfoDialogPage", typeof(string), typeof(CustomValidationEntryWithStepper), string.Empty, BindingMode.OneWay, null,
			(bo, ov, nv) => { ((CustomValidationEntryWithStepper)bo).InfoDialogPage = (string)nv; }, null);
		#endregion

		#region Getters and Handlers
		public bool ValidationError
		{
			get { return (bool)GetValue(ValidationErrorProperty); }
			set { SetValue(ValidationErrorProperty, value); }
		}

		public BendcalcValidation CustomValidation
		{
			get { return (BendcalcValidation)GetValue(CustomValidationProperty); }
			set
			{
				SetValue(CustomValidationProperty, value);
				// Three branches cover AllOK, the two warning types and the two error types. Any
				// other Type value leaves panels, border and ValidationError unchanged.
				if (value.Type == ValidationType.AllOK)
				{
					this.CustomValidationEntryWithStepperStackLayoutWarningDescription.IsVisible = false;
					this.CustomValidationEntryWithStepperStacklayoutErrorDescription.IsVisible = false;
					this.CustomValidationEntryWithStepperStackLayoutRecommendationDescription.IsVisible = true;
					this.CustomValidationEntryWithStepperLblRecommendationDescription.Text = value.ValidationMessage;

					// Only the label is hidden for a blank message; its stack layout was made
					// visible above and stays visible.
					if (string.IsNullOrWhiteSpace(CustomValidationEntryWithStepperLblRecommendationDescription.Text))
						this.CustomValidationEntryWithStepperLblRecommendationDescription.IsVisible = false;
					else
						this.CustomValidationEntryWithStepperLblRecommendationDescription.IsVisible = true;

					CustomEntryValidationFrame.BorderColor = originalOutlineColor;
					// AllOK and both warning branches set false; only the error branch sets true,
					// and with TwoWay binding a bound view model receives that flag.
					ValidationError = false;
				}
				else if (value.Type == ValidationType.WarningMax || value.Type == ValidationType.WarningMin)
				{
					this.CustomValidationEntryWithStepperStackLayoutRecommendationDescription.IsVisible = false;
					this.CustomValidationEntryWithStepperStacklayoutErrorDescription.IsVisible = false;
					this.CustomValidationEntryWithStepperStackLayoutWarningDescription.IsVisible = true;
					this.CustomValidationEntryWithStepperLblWarningDescription.Text = value.ValidationMessage;
					// Warnings and errors each use a fixed hex border color, while AllOK restores
					// the captured original.
					CustomEntryValidationFrame.BorderColor = Color.FromHex("#FFAE42");
					ValidationError = false;
				}
				else if (value.Type == ValidationType.ErrorMax || value.Type == ValidationType.ErrorMin)
				{
					this.CustomValidationEntryWithStepperStackLayoutRecommendationDescription.IsVisible = false;
					this.CustomValidationEntryWithStepperStackLayoutWarningDescription.IsVisible = false;
					this.CustomValidationEntryWithStepperStacklayoutErrorDescription.IsVisible = true;
					CustomEntryWithStepperValidationErrorDescriptionLabel.Text = value.ValidationMessage;
					CustomEntryValidationFrame.BorderColor = Color.FromHex("#FB4A4A");
					ValidationError = true;
				}
			}
		}

		public string HeaderLabelText
		{
			get { return (string)GetValue(HeaderLabelTextProperty); }
			set
			{
				SetValue(HeaderLabelTextProperty, value);
				this.CustomEntryWithStepperLblHeader.Text = value;
			}
		}

		public string EntryText
		{
			get { return (string)GetValue(EntryTextProperty); }
			set
			{
				// No element is updated here, unlike most setters; only the stored text changes,
				// and only when it differs.
				if ((string)GetValue(EntryTextProperty) != value)
				{
					SetValue(EntryTextProperty, value);
				}
			}
		}

		public string EntryUnitText
		{
			get { return (string)GetValue(EntryUnitTextProperty); }
			set
			{
				SetValue(EntryUnitTextProperty, value);
				this.CustomEntryWithStepperUnitLbl.Text = value;
			}
		}

		public double StepperIncrement
		{
			get { return (double)GetValue(StepperIncrementProperty); }
			set
			{
				SetValue(StepperIncrementProperty, value);
			}
		}

		public double MaximumStepperValue
		{
			get { return (double)GetValue(MaximumStepperValueProperty); }
			set
			{
				SetValue(MaximumStepperValueProperty, value);
				// The same maximum goes to the stepper band check and to EntryValidator, so both
				// work from one limit; the minimum setter does the same.
				EntryValidator.MaxValue = value;
			}
		}

		public double MinimumStepperValue
		{
			get { return (double)GetValue(MinimumStepperValueProperty); }
			set
			{
				SetValue(MinimumStepperValueProperty, value);
				EntryValidator.MinValue = value;
			}
		}

		public double StepperValue
		{
			get { return (double)GetValue(StepperValueProperty); }
			set
			{
				// TwoWay, so the tap handlers' += and -= writes reach a bound view model.
				SetValue(StepperValueProperty, value);
			}
		}

		public string ImagePathValidationErrorIcon
		{
			get { return (string)GetValue(ImagePathValidationErrorIconProperty); }
			set
			{
				SetValue(ImagePathValidationErrorIconProperty, value);
				// The string path reaches Source through the implicit string-to-ImageSource
				// conversion in Xamarin.Forms.
				this.CustomEntryWithStepperValidationErrorsIcon.Source = value.ToString();
			}
		}

		public string InfoDialogPage
		{
			get { return (string)GetValue(InfoDialogPageProperty); }
			set
			{
				SetValue(InfoDialogPageProperty, value);
				// Only a non-blank identifier shows the icon; a blank value leaves its current
				// visibility as it is.
				if (!string.IsNullOrWhiteSpace(value))
				{
					CustomEntryWithStepperInfoIcon.IsVisible = true;
				}
			}
		}
		#endregion

		public CustomValidationEntryWithStepper()
		{
			InitializeComponent();
			// Must come after InitializeComponent, because the frame does not exist before it.
			originalOutlineColor = CustomEntryValidationFrame.BorderColor;
		}

		/// <summary>
		/// Handles the dialog page to launch depending on the info dialog identifier.
		/// </summary>
		private async void OpenInfoDialog_Tapped(object sender, EventArgs e)
		{
			// Identifiers match case-insensitively, and each match pushes a new popup instance
			// without animation. An identifier that matches none of the six names does nothing.
			if (InfoDialogPage.Equals("InfoBendLength", StringComparison.OrdinalIgnoreCase))
				await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new Pages.InfoBendLength(), false);
			else if (InfoDialogPage.Equals("InfoDieAngle", StringComparison.OrdinalIgnoreCase))
				await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new Pages.InfoDieAngle(), false);
			else if (InfoDialogPage.Equals("InfoDieEntryRadius", StringComparison.OrdinalIgnoreCase))
				await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new Pages.InfoDieEntryRadius(), false);
			else if (InfoDialogPage.Equals("InfoDieWidth", StringComparison.OrdinalIgnoreCase))
				await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new Pages.InfoDieWidth(), false);
			else if (InfoDialogPage.Equals("InfoOpeningAngle", StringComparison.OrdinalIgnoreCase))
				await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new Pages.InfoOpeningAngle(), false);
			else if (InfoDialogPage.Equals("InfoPunchRadius", StringComparison.OrdinalIgnoreCase))
				await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new Pages.InfoPunchRadius(), false);
		}

		/// <summary>
		/// Handles the event to adjust the stepper value downwards.
		/// The diminishing of the value is limited to 3 "step values" below the minimum value, into
		/// the warning range, and never goes below zero.
		/// </summary>
		private void StepperMinus_Tapped(object sender, EventArgs e)
		{
			AnimateTap(StepperFrameMinus);

			// Example: increment 0.5 and minimum 2 give a boundary of 1.5, so the lowest reachable
			// value is 0.5. From 1.0 a tap gives 0.5; from 0.5 the next value 0.0 is below 0.5 and
			// the tap is ignored. With minimum 1 and increment 1 the band would reach -2, but the
			// zero check stops at 0.
			double warningRangeBoundary = 3 * StepperIncrement;
			if (StepperValue - StepperIncrement >= 0 && StepperValue - StepperIncrement >= MinimumStepperValue - warningRangeBoundary)
				StepperValue -= StepperIncrement;
		}

		/// <summary>
		/// Handles the event to adjust the stepper value upwards.
		/// The addition upon the value is limited to 3 "step values" above the maximum value, into
		/// the warning range.
		/// </summary>
		private void StepperPlus_Tapped(object sender, EventArgs e)
		{
			AnimateTap(StepperFramePlus);

			double warningRangeBoundary = 3 * StepperIncrement;
			// Example: maximum 10 and increment 2 give a ceiling of 16. From 14 a tap gives 16;
			// from 16 the value 18 exceeds 16 and the tap is ignored. Unlike the minus handler,
			// nothing here checks against zero.
			if (StepperValue + StepperIncrement <= MaximumStepperValue + warningRangeBoundary)
				StepperValue += StepperIncrement;
		}

		/// <summary>
		/// Handles the animation of a tap, emphasizing button interact.
		/// </summary>
		private void AnimateTap(View target)
		{
			try
			{
				// The pressed colors are the original pair swapped: background and text trade
				// places.
				Color pressedDownBackGroundColor = Color.FromRgb(0, 38, 100);
				Color pressedDownTextColor = Color.FromRgb(255, 255, 255);
				Color originalBackGroundColor = Color.FromRgb(255, 255, 255);
				Color originalLabelTextColor = Color.FromRgb(0, 38, 100);
				if (target is null)
				{
					return;
				}
				int repeatCount = 0;
				// The target must be a Frame; any other View throws on this cast, and the catch
				// below hands that to the error handler.
				View frameContent = ((Frame)target).Content;
				Label frameContentLabel = null;
				// This compares exact types, so a subclass of Label is not recolored, and only the
				// background changes.
				if (frameContent.GetType() == typeof(Label))
				{
					frameContentLabel = frameContent as Label;
				}

				// Runs on every animation tick and ignores the tick value. It applies the pressed
				// colors while repeatCount is 0 and the original colors once it is nonzero.
				void adjustStyle(double val)
				{
					if (repeatCount == 0)
					{
						if (!(frameContentLabel is null)) frameContentLabel.TextColor = pressedDownTextColor;
						target.BackgroundColor = pressedDownBackGroundColor;
					}
					else
					{
						if (!(frameContentLabel is null)) frameContentLabel.TextColor = originalLabelTextColor;
						target.BackgroundColor = originalBackGroundColor;
					}
				}

				// This and perpetuateAnimation share repeatCount: finishing a pass increments it,
				// and repetition is allowed only while it is below 1.
				bool okToRepeat()
				{
					return repeatCount < 1;
				}

				void perpetuateAnimation(double val, bool b)
				{
					repeatCount++;
				}

				// Stops any running animation with the same name, so a quick second tap starts
				// again from the pressed state; repeatCount is local to each call and starts at 0.
				target.AbortAnimation("changeBG");
				target.Animate("changeBG", new Animation(adjustStyle), length: 50, finished: perpetuateAnimation, repeat: okToRepeat);
			}
			catch (Exception ex)
			{
				// Exceptions go to the shared handler with the common user message and are not
				// rethrown, so a failed animation does not end the tap handler.
				ErrorHandling.SELROZAErrorHandling.HandleException(ex, true, ErrorHandling.SELROZAErrorHandling.UserFriendlyErrorMessage.CommonError);
			}
		}
	}
}
