/*
 * Three one-way WPF value converters turn an integer firmware version into display values. One
 * formats it as text through ProgramHelper. The other two compare it with
 * ProgramHelper.HandsetResourceVersion and return opposite Visibility values, so a paired
 * up-to-date and out-of-date element never show together. Converting back throws
 * NotSupportedException, so bindings using these must be one-way.
 */
namespace MILATOR.Wordwall.View.Edit.Document.WordpadSetup {
	using System;
	using System.Globalization;

	using System.Windows.Controls;
	using System.Windows.Data;
	using System.Windows;

    using MILATOR.Response.Wordpad.Interface.Firmware;


    /// <summary>Text converter from version to text</summary>
    public class FirmwareTextConverter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			// The unboxing cast throws if the bound value is null or not a boxed int.
			int version = (int) value;
			return ProgramHelper.ConvertVersionToText(version);
		}
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			throw new NotSupportedException();
		}
	}

	/// <summary>Visibility converter to show firmware is up to date</summary>
	public class FirmwareHiddenConverter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			int version = (int) value;
			// Example: if HandsetResourceVersion were 5, version 4 gives Hidden while 5 or 6 gives
			// Visible, so a version equal to the target counts as up to date.
			return version < ProgramHelper.HandsetResourceVersion ? Visibility.Hidden : Visibility.Visible;
		}
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			throw new NotSupportedException();
		}
	}

	/// <summary>Visibility converter to show firmware is out of date</summary>
	public class FirmwareVisibleConverter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			int version = (int) value;
			// This is the strict less-than test from FirmwareHiddenConverter with the results
			// swapped, so a handset already at the target version stays Hidden here.
			return version < ProgramHelper.HandsetResourceVersion ? Visibility.Visible : Visibility.Hidden;
		}
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			throw new NotSupportedException();
		}
	}
}
