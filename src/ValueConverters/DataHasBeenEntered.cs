using System;
using System.Globalization;
using Xamarin.Forms;

namespace SELROZA.BendCalc.ValueConverters
{
    /// <summary>
    /// True once a text length is above zero, i.e. something has been entered.
    /// </summary>
    public class DataHasBeenEntered : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is int length && length > 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only used one way.
            throw new NotSupportedException();
        }
    }
}
