/*
 * Negates a bool in both binding directions; a null or non-bool value fails at the cast.
 */
using System;
using Xamarin.Forms;
using System.Globalization;

namespace SELROZA.BendCalc.ValueConverters
{
	public class InverseBoolConverter : IValueConverter
	{

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return !((bool)value);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return !((bool)value);
		}
	}
}
