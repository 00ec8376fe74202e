/*
 * Picks an alternating row background for an item of the CollectionView passed as the converter
 * parameter. The color comes from the parity of the item's position in ItemsSource, with one color
 * pair for the dark theme and another for any other theme.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace GarsaLix.Converters
{
	public class CollectionAlternateRowColor : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var counter = 0;
			var collectionView = parameter as CollectionView;
			// With no ItemsSource the counter stays 0, so the even-row color for the current theme
			// is returned.
			if (collectionView.ItemsSource == null)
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

			// Counts the items before the one that is the same reference as value. For the third
			// item the counter is 2, which gives the even color.
			foreach (var line in collectionView.ItemsSource)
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

			// Reached when value is not in the source, so the parity of the total item count
			// decides the color.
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
