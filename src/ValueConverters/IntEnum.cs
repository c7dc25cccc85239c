/*
 * Binding converter from enum values to ints and back.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace SELROZA.BendCalc.ValueConverters
{
    public class IntEnum : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Enum)
            {
                // The unboxing cast needs an int-backed enum; other underlying types throw
                // InvalidCastException. Non-enum values give 0.
                return (int) value;
            }
            return 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is int)
            {
                // targetType must be an enum type; any int is accepted, even one with no named
                // member.
                return Enum.ToObject(targetType, value);
            }
            return 0;
        }
    }
}
