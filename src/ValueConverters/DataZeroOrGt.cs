using System;
using System.Globalization;
using Xamarin.Forms;

namespace SELROZA.BendCalc.ValueConverters
{
    /// <summary>
    /// True when a picker index is zero or greater, i.e. an item is chosen.
    /// </summary>
    public class DataZeroOrGt : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is int index && index >= 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only used one way.
            throw new NotSupportedException();
        }
    }
}
