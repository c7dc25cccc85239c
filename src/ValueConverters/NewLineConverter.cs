/*
 * One-way converter that turns each literal backslash-n pair in a string into the platform
 * newline.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace SELROZA.BendCalc.ValueConverters
{
    public class NewLineConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;

            // Non-string values give null rather than their ToString text.
            var text = value as string;
            if (text == null)
                return null;

            return text.Replace("\\n", Environment.NewLine);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Always null, so two-way bindings cannot write back.
            return null;
        }
    }

}
