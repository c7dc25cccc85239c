/*
 * Binding converter that turns every comma into a dot in both directions, so "2,5" becomes "2.5".
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace SELROZA.BendCalc.ValueConverters
{
    public class CommaToDot : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
                // Any non-null value comes back as its ToString text, so a number becomes a
                // string; null passes through and the culture is ignored.
                if (value != null && value.ToString() != null)
                {
                    value = value.ToString().Replace(",", ".");
                }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && value.ToString() != null)
            {
                  value = value.ToString().Replace(",", ".");

            }
            return value;
        }
    }
}
