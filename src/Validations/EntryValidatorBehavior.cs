/*
 * Checks an Entry's text each time it changes and publishes the result through two read-only
 * bindable properties that a page can bind a message label to. OnAttachedTo hooks TextChanged and
 * OnDetachingFrom unhooks it. On each change OnTextChanged runs Validate and writes Message and
 * IsVisibleMessage together. Validate runs its checks in a fixed order and returns only the first
 * failure, so one message shows at a time.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using SELROZA.BendCalc.Translations;
using Xamarin.Forms;

namespace SELROZA.BendCalc.Validations
{
    /// <summary>
    /// Checks the entry's text on every change and sets IsVisibleMessage and Message by the checks
    /// that are switched on: empty, e-mail, number, minimum length, minimum and maximum value.
    /// </summary>
    public class EntryValidatorBehavior : Behavior<Entry>
    {
        public static readonly BindableProperty IsCheckEmptyProperty = BindableProperty.Create(nameof(IsCheckEmpty), typeof(bool), typeof(EntryValidatorBehavior), false);
        public static readonly BindableProperty IsCheckEmailProperty = BindableProperty.Create(nameof(IsCheckEmail), typeof(bool), typeof(EntryValidatorBehavior), false);
        public static readonly BindableProperty IsCheckNumberProperty = BindableProperty.Create(nameof(IsCheckNumber), typeof(bool), typeof(EntryValidatorBehavior), false);
        public static readonly BindableProperty MinLengthProperty = BindableProperty.Create(nameof(MinLength), typeof(int), typeof(EntryValidatorBehavior), 0);

        /// <summary>
        /// Only this class holds the key, so only the behavior can set this value; bindings outside
        /// can only read it.
        /// </summary>
        static readonly BindablePropertyKey IsVisibleMessagePropertyKey = BindableProperty.CreateReadOnly(nameof(IsVisibleMessage), typeof(bool), typeof(EntryValidatorBehavior), false);
        public static readonly BindableProperty IsVisibleMessageProperty = IsVisibleMessagePropertyKey.BindableProperty;
        static readonly BindablePropertyKey MessagePropertyKey = BindableProperty.CreateReadOnly(nameof(Message), typeof(string), typeof(EntryValidatorBehavior), "");
        public static readonly BindableProperty MessageProperty = MessagePropertyKey.BindableProperty;

        public bool IsCheckEmpty { get => (bool)GetValue(IsCheckEmptyProperty); set => SetValue(IsCheckEmptyProperty, value); }
        public bool IsCheckEmail { get => (bool)GetValue(IsCheckEmailProperty); set => SetValue(IsCheckEmailProperty, value); }
        public bool IsCheckNumber { get => (bool)GetValue(IsCheckNumberProperty); set => SetValue(IsCheckNumberProperty, value); }
        public int MinLength { get => (int)GetValue(MinLengthProperty); set => SetValue(MinLengthProperty, value); }
        /// <summary>
        /// These are plain properties rather than bindable ones, so XAML can set them only to fixed
        /// values. The defaults span the whole double range, so the range checks pass until a limit
        /// is set, and the limits apply only when IsCheckNumber is on.
        /// </summary>
        public double MaxValue { get; set; } = double.MaxValue;
        public double MinValue { get; set; } = double.MinValue;

        public bool IsVisibleMessage => (bool)GetValue(IsVisibleMessageProperty);
        public string Message => (string)GetValue(MessageProperty);

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(bindable);
        }

        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // A null new text is treated as empty.
            string message = Validate(e.NewTextValue ?? "");
            SetValue(MessagePropertyKey, message ?? "");
            SetValue(IsVisibleMessagePropertyKey, message != null);
        }

        /// <summary>
        /// Gives the message of the first check that fails, or null when the text passes them all.
        /// </summary>
        string Validate(string text)
        {
            // Whitespace-only text counts as empty. With IsCheckEmpty off, empty text passes,
            // skipping MinLength and the number checks, so a blank optional field is valid.
            if (string.IsNullOrWhiteSpace(text))
                return IsCheckEmpty ? Translator.Instance.Translate("ValidationMsgEmpty") : null;
            // MinLength applies whatever the flags are, and the default of 0 never fails. The
            // untrimmed length counts, so "ab " passes a MinLength of 3.
            if (text.Length < MinLength)
                return string.Format(Translator.Instance.Translate("ValidationMsgMinLength"), MinLength);
            if (IsCheckEmail && !Regex.IsMatch(text.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
                return Translator.Instance.Translate("ValidationMsgEmail");
            if (IsCheckNumber)
            {
                // A comma becomes a dot, so "2,5" parses as 2.5 in any culture, while "1,000.5"
                // becomes "1.000.5" and fails.
                if (!double.TryParse(text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out double number))
                    return Translator.Instance.Translate("ValidationMsgNumber");
                // With MinValue 0.5, the text "0,3" gives 0.3, and the message is formatted with
                // 0.5.
                if (number < MinValue)
                    return string.Format(Translator.Instance.Translate("ValidationMsgMinValue"), MinValue);
                if (number > MaxValue)
                    return string.Format(Translator.Instance.Translate("ValidationMsgMaxValue"), MaxValue);
            }
            return null;
        }
    }
}
