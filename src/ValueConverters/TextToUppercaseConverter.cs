using System;
using System.Globalization;
using Xamarin.Forms;

namespace SELROZA.BendCalc.ValueConverters
{
    /// <summary>
    /// Shows a text in capitals.
    /// </summary>
    public class TextToUppercaseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value?.ToString().ToUpper();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Capitals cannot be turned back, so the text is kept as it is.
            return value;
        }
    }
}
