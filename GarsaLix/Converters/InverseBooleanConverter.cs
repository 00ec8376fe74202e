/*
 * Negates boolean binding values in both directions, so ConvertBack undoes Convert. Any
 * non-boolean value, including null, passes through unchanged.
 */
using Xamarin.Forms;
using System;
using System.Globalization;

namespace GarsaLix.Converters
{
	public class InverseBooleanConverter : IValueConverter
    {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is bool)
				return !(bool)value;
			return value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is bool)
				return !(bool)value;
			return value;
		}
	}
}
