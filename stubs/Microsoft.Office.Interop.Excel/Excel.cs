// Stand-in for Microsoft.Office.Interop.Excel (Excel over COM): only the members that
// Wordwall's ExportManager calls, writing the workbook with ClosedXML.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Horizontal alignment of a cell.
    /// </summary>
    public enum XlHAlign
    {
        xlHAlignRight = -4152
    }

    /// <summary>
    /// The spreadsheet program. Setting Visible to true shows the workbooks: each is saved to a
    /// file in the temporary folder and opened with the program registered for .xlsx files.
    /// </summary>
    public class Application
    {
        private bool visible;

        public Application()
        {
            Workbooks = new Workbooks();
        }

        public Workbooks Workbooks { get; private set; }

        public bool Visible
        {
            get { return visible; }
            set
            {
                if (value && !visible)
                {
                    foreach (Workbook workbook in Workbooks.All)
                    {
                        string file = workbook.SaveToTemp();
                        try
                        {
                            Process.Start(file);
                        }
                        catch (System.ComponentModel.Win32Exception)
                        {
                            // No program opens .xlsx files: the workbook stays in the temporary folder.
                        }
                    }
                }

                visible = value;
            }
        }
    }

    public class Workbooks
    {
        internal readonly List<Workbook> All = new List<Workbook>();

        /// <summary>
        /// A new workbook with one empty sheet, like a new Excel workbook.
        /// </summary>
        public Workbook Add(object template)
        {
            var workbook = new Workbook();
            All.Add(workbook);
            return workbook;
        }
    }

    public class Workbook
    {
        internal readonly XLWorkbook Book = new XLWorkbook();

        public Workbook()
        {
            Sheets = new Sheets(this);
            Sheets.Add(null, null, null, null);
        }

        public Sheets Sheets { get; private set; }

        /// <summary>
        /// The file the workbook was last saved to, or null.
        /// </summary>
        public string FileName { get; private set; }

        internal string SaveToTemp()
        {
            FileName = Path.Combine(Path.GetTempPath(), "Wordwall export " + Guid.NewGuid().ToString("N") + ".xlsx");
            Book.SaveAs(FileName);
            return FileName;
        }
    }

    /// <summary>
    /// The sheets of a workbook, numbered from 1.
    /// </summary>
    public class Sheets
    {
        private readonly Workbook workbook;
        private readonly List<Worksheet> sheets = new List<Worksheet>();

        internal Sheets(Workbook workbook)
        {
            this.workbook = workbook;
        }

        public int Count
        {
            get { return sheets.Count; }
        }

        public Worksheet this[int index]
        {
            get { return sheets[index - 1]; }
        }

        /// <summary>
        /// Adds a sheet at the end, named as Excel names new sheets.
        /// </summary>
        public Worksheet Add(object before, object after, object count, object type)
        {
            var sheet = new Worksheet(workbook.Book.Worksheets.Add("Sheet" + (sheets.Count + 1)));
            sheets.Add(sheet);
            return sheet;
        }
    }

    public class Worksheet
    {
        internal readonly IXLWorksheet Sheet;

        internal Worksheet(IXLWorksheet sheet)
        {
            Sheet = sheet;
            Cells = new Cells(this);
            Range = new RangeIndexer(this);
        }

        public string Name
        {
            get { return Sheet.Name; }
            set { Sheet.Name = value.Length > 31 ? value.Substring(0, 31) : value; }
        }

        public Cells Cells { get; private set; }

        /// <summary>
        /// Range["A1:I1", Missing.Value] or Range["A:A", Missing.Value].
        /// </summary>
        public RangeIndexer Range { get; private set; }
    }

    public class Cells
    {
        private readonly Worksheet worksheet;

        internal Cells(Worksheet worksheet)
        {
            this.worksheet = worksheet;
        }

        public Range this[int row, int column]
        {
            get { return new Range(worksheet.Sheet.Range(row, column, row, column), null); }
        }
    }

    public class RangeIndexer
    {
        private readonly Worksheet worksheet;

        internal RangeIndexer(Worksheet worksheet)
        {
            this.worksheet = worksheet;
        }

        public Range this[object cell1, object cell2]
        {
            get
            {
                string address = (string)cell1;
                string[] parts = address.Split(':');
                // A whole column ("A:A") is addressed as a column, so its width can be set.
                if (parts.Length == 2 && parts[0] == parts[1] && !char.IsDigit(parts[0][parts[0].Length - 1]))
                {
                    return new Range(null, worksheet.Sheet.Column(parts[0]));
                }

                return new Range(worksheet.Sheet.Range(address), null);
            }
        }
    }

    /// <summary>
    /// A block of cells, or a whole column.
    /// </summary>
    public class Range
    {
        private readonly IXLRange range;
        private readonly IXLColumn column;

        internal Range(IXLRange range, IXLColumn column)
        {
            this.range = range;
            this.column = column;
        }

        private IXLStyle Style
        {
            get { return range != null ? range.Style : column.Style; }
        }

        public object Value
        {
            get { return range.FirstCell().Value.ToString(); }
            set
            {
                string text = value as string;
                // Excel's leading apostrophe stores the rest as text; it is not part of the value.
                if (text != null && text.StartsWith("'"))
                {
                    range.FirstCell().SetValue(text.Substring(1));
                }
                else
                {
                    range.FirstCell().SetValue(Convert.ToString(value));
                }
            }
        }

        public object NumberFormat
        {
            get { return Style.NumberFormat.Format; }
            set { Style.NumberFormat.Format = (string)value; }
        }

        public object HorizontalAlignment
        {
            get { return null; }
            set
            {
                if ((XlHAlign)value == XlHAlign.xlHAlignRight)
                {
                    Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Right;
                }
            }
        }

        public double ColumnWidth
        {
            get { return column.Width; }
            set { column.Width = value; }
        }

        public Font Font
        {
            get { return new Font(Style); }
        }

        public Interior Interior
        {
            get { return new Interior(Style); }
        }

        /// <summary>
        /// Excel colours are 0x00BBGGRR numbers (or enum values holding one).
        /// </summary>
        internal static XLColor ToColor(object value)
        {
            int bgr = Convert.ToInt32(value);
            return XLColor.FromArgb(bgr & 0xff, (bgr >> 8) & 0xff, (bgr >> 16) & 0xff);
        }
    }

    public class Font
    {
        private readonly IXLStyle style;

        internal Font(IXLStyle style)
        {
            this.style = style;
        }

        public object Color
        {
            get { return null; }
            set { style.Font.FontColor = Range.ToColor(value); }
        }
    }

    public class Interior
    {
        private readonly IXLStyle style;

        internal Interior(IXLStyle style)
        {
            this.style = style;
        }

        public object Color
        {
            get { return null; }
            set
            {
                style.Fill.PatternType = XLFillPatternValues.Solid;
                style.Fill.BackgroundColor = Range.ToColor(value);
            }
        }
    }
}
