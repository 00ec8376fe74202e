/*
 * Turns a binding value into a boolean that is true when the value is non-null, or true when it is
 * null if Inverse is set.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace GarsaLix.Converters
{
    public class NullVisibilityConverter : IValueConverter
    {
        public bool HideInstead { get; set; }
        public bool Inverse { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Only boolean targets are accepted, and any other target type throws.
			if (targetType != typeof(bool))
            {
				throw new InvalidOperationException("The target must be a boolean");
            }

			return value == null ? Inverse : !Inverse;
		}

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
