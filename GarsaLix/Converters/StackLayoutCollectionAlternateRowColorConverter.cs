/*
 * Chooses an alternating background for a child of the StackLayout passed as the parameter. The
 * color comes from the parity of that child's index in Children and from the current app theme.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace GarsaLix.Converters
{
    public class StackLayoutCollectionAlternateRowColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var counter = 0;
            var stackLayout = parameter as StackLayout;
            // The bound value must be the child view itself, because != on object compares
            // references. The first child gets counter 0 and the even color.
            foreach (var line in stackLayout.Children)
            {
                if (line != value)
                {
                    counter += 1;
                }
                else
                {
                    if (Application.Current.RequestedTheme == OSAppTheme.Dark)
                    {
                        return counter % 2 == 0 ? Color.FromHex("#FF000000") : Color.FromHex("#282828");
                    }
                    else
                    {

                        return counter % 2 == 0 ? Color.FromHex("#FFFFFFFF") : Color.FromHex("#F7F7F7");
                    }
                }
            };

            // If value is not among the children, the counter ends at the child count, so the
            // parity of that count decides the color.
            if (Application.Current.RequestedTheme == OSAppTheme.Dark)
            {
                return counter % 2 == 0 ? Color.FromHex("#FF000000") : Color.FromHex("#282828");
            }
            else
            {

                return counter % 2 == 0 ? Color.FromHex("#FFFFFFFF") : Color.FromHex("#F7F7F7");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
