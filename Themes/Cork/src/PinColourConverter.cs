/*
 * Maps a bound integer index to a pin resource from the application's resources, cycling through
 * four colours.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace MILATOR.Wordwall.View.Play
{
	public class PinColourConverter : IValueConverter
	{
		//Choices: {"CorkRedPin", "CorkYellowPin", "CorkGreenPin", "CorkBluePin", "CorkGreyPin"}
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			int iIndex = ((int?)value) ?? -1;
			string sBrush = null;
			// C# remainder keeps the dividend's sign, so null (-1) gives -1 and falls to grey,
			// while 6 gives 2 (green) and -4 gives 0 (red).
			switch (iIndex % 4)
			{
				case 0: sBrush = "CorkRedPin"; break;
				case 1: sBrush = "CorkYellowPin"; break;
				case 2: sBrush = "CorkGreenPin"; break;
				case 3: sBrush = "CorkBluePin"; break;
				default: sBrush = "CorkGreyPin"; break;
			}
			// FindResource throws if no resource has this key.
			return System.Windows.Application.Current.FindResource(sBrush);
		}

		/// <summary>
		/// One-way only: nothing is converted back.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { return null; }
	}
}
