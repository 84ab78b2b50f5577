/*
 * Turns a LogData results log into delimited text or an Excel workbook. Export picks the target.
 * CSV goes to a file chosen in a save dialog, and clipboard text is tab-separated; both are built
 * by BasicExport from the same section layout of title, header, item rows and blank separator
 * lines. The Excel path drives Excel through COM interop and keeps the application, workbook,
 * current worksheet and next row and sheet in static fields, so ExcelExport must set these up
 * before any AddExcel or Set helper runs. Any exception during export is caught in Export, which
 * reports it, shows Excel if it was started and clears the wait cursor.
 */
using System;
using System.Windows.Forms;
using System.Text;
using MILATOR.Wordwall.Core.Behaviours.Log;
using MILATOR.Wordwall.Core.Behaviours.Log.Data;
using MILATOR.Wordwall.Localization;
using System.IO;
using System.Reflection;
using Excel = Microsoft.Office.Interop.Excel;
using System.Runtime.InteropServices;
using System.Windows.Input;
using MILATOR.Wordwall.View.Edit.Popup;

namespace MILATOR.Wordwall.Application {
	public static class ExportManager {
		/// <summary>
		/// COM objects for the running export. AddExcelWorksheet replaces excelWorksheet as each
		/// sheet is taken, and every cell, row and column helper writes to whichever sheet it
		/// currently holds.
		/// </summary>
		static private Excel.Application excelApplication = null;
		static private Excel.Workbook excelWorkbook = null;
		static private Excel.Worksheet excelWorksheet = null;

		/// <summary>
		/// excelRowIndex is the 1-based next row to write and is reset to 1 on each new sheet.
		/// excelSheetIndex is the 1-based next workbook sheet to take. excelColumns is the column
		/// count that SetRow colours across.
		/// </summary>
		static int excelRowIndex;
		static int excelSheetIndex;
		static int excelColumns;

		public enum ExportTargetEnum {
			CSV,
			Clipboard,
			Excel
		}

		public enum ExportStylesEnum {
			Header,
			Title,
			None
		}

		/// <summary>
		/// These values are passed straight to Excel's Font.Color and Interior.Color. That integer
		/// layout holds red in the low byte, green in the next byte and blue in the third.
		/// </summary>
		public enum ExportColoursEnum {
			TitleFore = 0x00ffa070,
			TitleBack = 0x00272727,
			HeaderFore = 0x00dbdbdb,
			HeaderBack = 0x00404040		// Dark Grey
		}

		static public void Export(LogData log, ExportTargetEnum target) {
			try
			{
				string export;
				switch (target) {
					case ExportTargetEnum.CSV:
					// Cancelling the dialog writes nothing. The CSV uses commas with every string
					// field wrapped in double quotes, and StreamWriter writes UTF-8 by default.
					SaveFileDialog saveFileDialog = new SaveFileDialog() {
						Filter = $"{Resources.FileOpenCsvFiles} (*.csv)|*.csv|{Resources.FileOpenAllFiles} (*.*)|*.*",
						FilterIndex = 1
					};

					if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
						export = BasicExport(log, ',', '\"');
						StreamWriter streamWriter = new StreamWriter(saveFileDialog.FileName);
						streamWriter.Write(export);
						streamWriter.Close();
					}

					break;

					case ExportTargetEnum.Clipboard:
					// Clipboard text is tab-separated and has no enclosure character around
					// fields.
					export = BasicExport(log, '\t');
					System.Windows.Clipboard.Clear();
					System.Windows.Clipboard.SetText(export);
					break;

					case ExportTargetEnum.Excel:
					ExcelExport(log);
					break;
				}
			}
			catch (Exception)
			{
				// This could happen due to a variety of reasons for a potentially broad range of exception types
				WordwallApp.ShowMessage("Export failed", "An error occured whilst Wordwall was trying to export your data.", MessageEnum.Stop);

				// Excel is created hidden in ExcelExport, so a failure part way through would
				// otherwise leave an invisible instance. A COMException from showing it is
				// swallowed so the cursor reset below still runs.
				try
				{
					if (excelApplication != null)
					{
						// Make sure the Excel Window is visible
						excelApplication.Visible = true;
					}
				}
				catch (COMException)
				{
				}

				// Clears the wait cursor set by ExcelExport, which it only clears itself after
				// every sheet has been written.
				Mouse.OverrideCursor = null;
			}
		}

		#region Basic Export

		/// <summary>
		/// Wraps item in the enclosure and swaps any copy of that character inside it for the other
		/// quote, so a field never contains its own delimiter: with '"', He said "hi" becomes "He
		/// said 'hi'". A null enclosure or null item returns item unchanged, so clipboard fields
		/// and non-string cells go out bare.
		/// </summary>
		static string SafeStringEnclosure(string item, char? stringEnclosure) {
			if ((stringEnclosure == null) || (item == null))
				return item;

			string result = stringEnclosure.ToString();

			if (stringEnclosure == '"')
				result += item.Replace('"', '\'');

			if (stringEnclosure == '\'')
				result += item.Replace('\'', '"');

			result += stringEnclosure.ToString();

			return result;
		}

		static void AppendTitle(StringBuilder output, string title, char? stringEnclosure) {
			output.AppendLine(SafeStringEnclosure(title, stringEnclosure));
		}

		/// <summary>
		/// Writes the group's headings as one line. With no headings nothing is written, not even
		/// the line break.
		/// </summary>
		static void AppendHeader(StringBuilder output, CompoundLogItem group, char columnSeparator, char? stringEnclosure) { 
			for (int col = 0; col < group.ExportLogHeadings.Length; col++) {
				output.Append(SafeStringEnclosure(group.ExportLogHeadings[col], stringEnclosure));
				if (col + 1 == group.ExportLogHeadings.Length)
					output.AppendLine();
				else
					output.Append(columnSeparator);
			}
		}

		/// <summary>
		/// Writes one row of cells produced by the labeller. A value that is not a string becomes
		/// null, and appending a null string adds nothing, so it leaves an empty field with no
		/// enclosure.
		/// </summary>
		static void AppendItem(StringBuilder output, LogItem item, char columnSeparator, char? stringEnclosure, int columns, LogColumnLabeller columnLabeller) {
			for (int col = 0; col < columns; col++) {
				output.Append(SafeStringEnclosure(columnLabeller(col, item) as string, stringEnclosure));
				if (col + 1 == columns)
					output.AppendLine();
				else
					output.Append(columnSeparator);
			}
		}

		/// <summary>
		/// Each non-empty section gets a title line and a header taken from its first group only,
		/// so all groups in that section are written under those headings. Next come each group's
		/// items, with a blank line between groups and another after the section. Two groups give:
		/// title, header, group 1 rows, blank, group 2 rows, blank.
		/// </summary>
		static string BasicExport(LogData log, char columnSeparator, char? stringEnclosure = null) {
			bool first;

			StringBuilder output = new StringBuilder();

			if (!log.IsByContextItemsEmpty) {
				AppendTitle(output, Resources.ResultsGroupByQuestion, stringEnclosure);
				first = true;
				foreach (CompoundLogItem group in log.ByContextItems) {
					if (first) {
						AppendHeader(output, group, columnSeparator, stringEnclosure);
						first = false;
					}
					else
						output.AppendLine();

					foreach (LogItem item in group.Items)
						AppendItem(output, item, columnSeparator, stringEnclosure, group.ExportLogHeadings.Length, group.ExportLogColumnLabeller);
				}
				output.AppendLine();
			}

			if (!log.IsByPlayerItemsEmpty) {
				AppendTitle(output, Resources.ResultsGroupByPlayer, stringEnclosure);
				first = true;
				foreach (CompoundLogItem group in log.ByPlayerItems) {
					if (first) {
						AppendHeader(output, group, columnSeparator, stringEnclosure);
						first = false;
					}
					else
						output.AppendLine();

					foreach (LogItem item in group.Items)
						AppendItem(output, item, columnSeparator, stringEnclosure, group.ExportLogHeadings.Length, group.ExportLogColumnLabeller);
				}
				output.AppendLine();
			}

			if (!log.IsByAnswerItemsEmpty) {
				AppendTitle(output, Resources.ResultsGroupByAnswer, stringEnclosure);
				first = true;
				foreach (CompoundLogItem group in log.ByAnswerItems) {
					if (first) {
						AppendHeader(output, group, columnSeparator, stringEnclosure);
						first = false;
					}
					else
						output.AppendLine();

					foreach (LogItem item in group.Items)
						AppendItem(output, item, columnSeparator, stringEnclosure, group.ExportLogHeadings.Length, group.ExportLogColumnLabeller);
				}
				output.AppendLine();
			}

			if (!log.IsEventLogItemEmpty) {
				// The event log is a single group, so its header is written without the
				// first-group check and no separator lines are needed between groups.
				AppendTitle(output, "Event log", stringEnclosure);
				AppendHeader(output, log.EventLogItem, columnSeparator, stringEnclosure);
				foreach (LogItem item in log.EventLogItem.Items)
					AppendItem(output, item, columnSeparator, stringEnclosure, log.EventLogItem.ExportLogHeadings.Length, log.EventLogItem.ExportLogColumnLabeller);
				output.AppendLine();
			}

			return output.ToString();
		}
		#endregion

		#region Excel Export
		/// <summary>
		/// Adds sheets until the workbook has at least count. A workbook that already has more
		/// keeps them untouched.
		/// </summary>
		static void FixExcelWorksheets(int count) {
			while (excelWorkbook.Sheets.Count < count)
				excelWorkbook.Sheets.Add(Missing.Value, Missing.Value, Missing.Value, Missing.Value);
		}

		/// <summary>
		/// Takes the sheet at excelSheetIndex (1-based) and advances the index, adding a sheet
		/// first only if the workbook is one short. Because FixExcelWorksheets has already made
		/// enough sheets, that add is a fallback. Each sheet restarts rows at 1 and gets the
		/// standard widths.
		/// </summary>
		static void AddExcelWorksheet(string title) {
			if (excelWorkbook.Sheets.Count < excelSheetIndex)
			{
				excelWorkbook.Sheets.Add(Missing.Value, Missing.Value, Missing.Value, Missing.Value);
			}

			excelWorksheet = excelWorkbook.Sheets[excelSheetIndex++];
			excelWorksheet.Name = title;
			excelRowIndex = 1;
			SetStandardColumnWidths();
		}

		/// <summary>
		/// Colours the whole title row across excelColumns before the text goes into column A.
		/// </summary>
		static void AddExcelTitle(string title) {
			SetRow(excelRowIndex, ExportStylesEnum.Title);
			SetCell(excelRowIndex, 1, title);
			++excelRowIndex;
		}

		static void AddExcelHeader(CompoundLogItem group) {
			SetRow(excelRowIndex, ExportStylesEnum.Header);
			for (int col = 0; col < group.ExportLogHeadings.Length; col++)
				SetCell(excelRowIndex, col + 1, group.ExportLogHeadings[col]);
			++excelRowIndex;
		}

		/// <summary>
		/// Non-string values are skipped, leaving the cell empty, while the row index still
		/// advances.
		/// </summary>
		static void AddExcelItem(LogItem item, int columns, LogColumnLabeller labeller) {
			for (int col = 0; col < columns; col++) {
				object cell = labeller(col, item);
				if (cell is string)
					SetCell(excelRowIndex, col + 1, cell as string);
			}
			++excelRowIndex;
		}

		static void AddExcelQuestionSummaryHeader(CompoundLogItem group) {
			SetRow(excelRowIndex, ExportStylesEnum.Header);
			for (int col = 0; col < group.ExportQuestionSummaryHeadings.Length; col++)
				SetCell(excelRowIndex, col + 1, group.ExportQuestionSummaryHeadings[col]);
			++excelRowIndex;
		}

		/// <summary>
		/// Summary labellers take the whole group rather than one item, so each group yields
		/// exactly one row.
		/// </summary>
		static void AddExcelQuestionSummaryItem(CompoundLogItem group) {
			int columns = group.ExportQuestionSummaryHeadings.Length;
			SummaryColumnLabeller labeller = group.ExportQuestionSummaryColumnLabeller;
			for (int col = 0; col < columns; col++) {
				object cell = labeller(col, group);
				if (cell is string)
					SetCell(excelRowIndex, col + 1, cell as string);
			}
			++excelRowIndex;
		}

		static void AddExcelPlayerSummaryHeader(CompoundLogItem group) {
			SetRow(excelRowIndex, ExportStylesEnum.Header);
			for (int col = 0; col < group.ExportPlayerSummaryHeadings.Length; col++)
				SetCell(excelRowIndex, col + 1, group.ExportPlayerSummaryHeadings[col]);
			++excelRowIndex;
		}

		static void AddExcelPlayerSummaryItem(CompoundLogItem group) {
			int columns = group.ExportPlayerSummaryHeadings.Length;
			SummaryColumnLabeller labeller = group.ExportPlayerSummaryColumnLabeller;
			for (int col = 0; col < columns; col++) {
				object cell = labeller(col, group);
				if (cell is string)
					SetCell(excelRowIndex, col + 1, cell as string);
			}
			++excelRowIndex;
		}

		/// <summary>
		/// Used between groups on detail sheets to leave one empty row.
		/// </summary>
		static void AddExcelBlankRow() {
			++excelRowIndex;
		}

		/// <summary>
		/// Excel stays hidden until every sheet is written and is shown at the end. The wait cursor
		/// set here is cleared on success, or otherwise in Export's catch block.
		/// </summary>
		static void ExcelExport(LogData log) {
			excelSheetIndex = 1;
			excelColumns = 8;

			Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

			excelApplication = new Excel.Application();

			excelApplication.Visible = false;
			excelWorkbook = excelApplication.Workbooks.Add(Missing.Value);

			// Question and player data each need a summary sheet and a detail sheet, while answers
			// and the event log need one sheet each. With all four present this gives 2+2+1+1 = 6,
			// and the sheets are then taken in the same order as this count.
			int worksheets = 0;
			bool first;

			if (!log.IsByContextItemsEmpty)
				worksheets += 2;
			if (!log.IsByPlayerItemsEmpty)
				worksheets += 2;
			if (!log.IsByAnswerItemsEmpty)
				worksheets++;
			if (!log.IsEventLogItemEmpty)
				worksheets++;
			FixExcelWorksheets(worksheets);

			// On the summary sheet, the header comes from the first group, followed by one summary
			// row per group with no blank rows between them.
			if (!log.IsByContextItemsEmpty) {
				AddExcelWorksheet(Resources.ExcelExportSummaryByQuestion);
				AddExcelTitle(Resources.ExcelExportSummaryByQuestion);
				first = true;
				foreach (CompoundLogItem group in log.ByContextItems) {
					if (first) {
						AddExcelQuestionSummaryHeader(group);
						first = false;
					}
					AddExcelQuestionSummaryItem(group);
				}

				AddExcelWorksheet(Resources.ResultsGroupByQuestion);
				AddExcelTitle(Resources.ResultsGroupByQuestion);
				first = true;
				foreach (CompoundLogItem group in log.ByContextItems) {
					if (first) {
						AddExcelHeader(group);
						first = false;
					}
					else {
						AddExcelBlankRow();
					}
					foreach (LogItem item in group.Items)
						AddExcelItem(item, group.ExportLogHeadings.Length, group.ExportLogColumnLabeller);
				}
			}

			if (!log.IsByPlayerItemsEmpty) {
				AddExcelWorksheet(Resources.ExcelExportSummaryByPlayer);
				AddExcelTitle(Resources.ExcelExportSummaryByPlayer);
				first = true;
				foreach (CompoundLogItem group in log.ByPlayerItems) {
					if (first)
					{
						AddExcelPlayerSummaryHeader(group);
						first = false;
					}
					AddExcelPlayerSummaryItem(group);
				}

				AddExcelWorksheet(Resources.ResultsGroupByPlayer);
				AddExcelTitle(Resources.ResultsGroupByPlayer);
				first = true;
				foreach (CompoundLogItem group in log.ByPlayerItems) {
					if (first) {
						AddExcelHeader(group);
						first = false;
					}
					else {
						AddExcelBlankRow();
					}
					foreach (LogItem item in group.Items)
						AddExcelItem(item, group.ExportLogHeadings.Length, group.ExportLogColumnLabeller);
				}
			}

			if (!log.IsByAnswerItemsEmpty) {
				AddExcelWorksheet(Resources.ResultsGroupByAnswer);
				AddExcelTitle(Resources.ResultsGroupByAnswer);
				first = true;
				foreach (CompoundLogItem group in log.ByAnswerItems) {
					if (first) {
						AddExcelHeader(group);
						first = false;
					}
					else {
						AddExcelBlankRow();
					}
					foreach (LogItem item in group.Items)
						AddExcelItem(item, group.ExportLogHeadings.Length, group.ExportLogColumnLabeller);
				}
			}

			if (!log.IsEventLogItemEmpty) {
				AddExcelWorksheet(Resources.ExcelExportEventLog);
				AddExcelTitle(Resources.ExcelExportEventLog);
				AddExcelHeader(log.EventLogItem);
				foreach (LogItem item in log.EventLogItem.Items)
					AddExcelItem(item, log.EventLogItem.ExportLogHeadings.Length, log.EventLogItem.ExportLogColumnLabeller);
			}

			excelApplication.Visible = true;

			Mouse.OverrideCursor = null;
		}

		/// <summary>
		/// Packs the first argument into the low byte, the third into bits 8-15 and the second into
		/// bits 16-23, matching the layout of ExportColoursEnum. For example, (0x10, 0x30, 0x20)
		/// gives 0x302010.
		/// </summary>
		static long Rgb(byte r, byte b, byte g) {
			return r + (g << 8) + (b << 16);
		}

		/// <summary>
		/// Returns the column letters for letter moved offset places: one letter within A to Z,
		/// otherwise two letters. Shift('A', 27) gives 27 % 26 = 1 and 27 / 26 = 1; the 1 drops to
		/// 0 and the result is "AB".
		/// </summary>
		static string Shift(char letter, int offset) {
			int index = letter + offset;
			int baseIndex = (index - 'A') % 26;
			int wrap = (index - 'A') / 26;
			if (wrap == 0) {
				return ((char)index).ToString();
			}
			else {
				wrap--;
				return ((char)(wrap + 'A')).ToString() + ((char)(baseIndex + 'A')).ToString();
			}
		}

		/// <summary>
		/// Turns a 1-based column number into its letter name and delegates to the string overload.
		/// Column 3 gives "C"; column 28 gives letterIndex 27, and Shift('A', 0) + Shift('A', 1) =
		/// "AB".
		/// </summary>
		static Excel.Range GetColumn(int columnIndex) {
			int letterIndex = columnIndex - 1;
			if (letterIndex > 25)
				return GetColumn(Shift('A', (letterIndex / 26) - 1) + Shift('A', letterIndex % 26));
			else
				return GetColumn(Shift('A', letterIndex));
		}

		/// <summary>
		/// Builds "A{row}:{letter}{row}" with the end letter from Shift('A', width). With the width
		/// of 8 set by ExcelExport, the range runs from A to I.
		/// </summary>
		static Excel.Range GetRow(int rowIndex, int width) {
			return excelWorksheet.Range["A" + rowIndex + ":" + Shift('A', width) + rowIndex, Missing.Value];
		}

		/// <summary>
		/// Whole-column range such as "A:A", used for setting column widths.
		/// </summary>
		static Excel.Range GetColumn(string columnName) {
			return excelWorksheet.Range[columnName + ":" + columnName, Missing.Value];
		}

		/// <summary>
		/// A null value leaves the existing cell content alone, while blank text is turned into an
		/// empty string by AvoidEquationFormat and written. The per-cell styles mirror SetRow, but
		/// the callers here pass only row, column and value and take their colours from SetRow.
		/// </summary>
		static void SetCell(int rowIndex, int columnIndex, string value, bool avoidEquationFormat = true, ExportStylesEnum style = ExportStylesEnum.None, bool rightAlign = false, string format = null) {
			if ((value != null) && avoidEquationFormat) {
				value = AvoidEquationFormat(value);
			}
			if (value != null) {
				excelWorksheet.Cells[rowIndex, columnIndex].Value = value;
			}

			if (format != null) {
				excelWorksheet.Cells[rowIndex, columnIndex].NumberFormat = format;
			}

			if (rightAlign) {
				excelWorksheet.Cells[rowIndex, columnIndex].HorizontalAlignment = Excel.XlHAlign.xlHAlignRight;
			}

			switch (style) {
				case ExportStylesEnum.Title:
				excelWorksheet.Cells[rowIndex, columnIndex].Font.Color = ExportColoursEnum.TitleFore;
				excelWorksheet.Cells[rowIndex, columnIndex].Interior.Color = ExportColoursEnum.TitleBack;
				break;

				case ExportStylesEnum.Header:
				excelWorksheet.Cells[rowIndex, columnIndex].Font.Color = ExportColoursEnum.HeaderFore;
				excelWorksheet.Cells[rowIndex, columnIndex].Interior.Color = ExportColoursEnum.HeaderBack;
				break;
			}
		}

		/// <summary>
		/// Colours the row from column A through Shift('A', excelColumns). The None style leaves
		/// the row as it is.
		/// </summary>
		static void SetRow(int rowIndex, ExportStylesEnum style = ExportStylesEnum.None) {
			Excel.Range range = GetRow(rowIndex, excelColumns);

			switch (style) {
				case ExportStylesEnum.Title:
				range.Font.Color = ExportColoursEnum.TitleFore;
				range.Interior.Color = ExportColoursEnum.TitleBack;
				break;

				case ExportStylesEnum.Header:
				range.Font.Color = ExportColoursEnum.HeaderFore;
				range.Interior.Color = ExportColoursEnum.HeaderBack;
				break;
			}
		}

		/// <summary>
		/// Columns A to H, the eight counted in excelColumns, get width 20 on each new sheet.
		/// </summary>
		private static void SetStandardColumnWidths() {
			GetColumn("A").ColumnWidth = 20;
			GetColumn("B").ColumnWidth = 20;
			GetColumn("C").ColumnWidth = 20;
			GetColumn("D").ColumnWidth = 20;
			GetColumn("E").ColumnWidth = 20;
			GetColumn("F").ColumnWidth = 20;
			GetColumn("G").ColumnWidth = 20;
			GetColumn("H").ColumnWidth = 20;
		}

		/// <summary>
		/// Prefixes an apostrophe when the text starts with '=', so Excel stores "=1+1" as the text
		/// =1+1 instead of evaluating it as a formula. Null or whitespace-only text becomes an
		/// empty string.
		/// </summary>
		private static string AvoidEquationFormat(string cellText) {

			if (string.IsNullOrWhiteSpace(cellText))
			{
				return string.Empty;
			}

			return (cellText[0] == '=') ? "'" + cellText : cellText;
		}

		#endregion
	}
}
