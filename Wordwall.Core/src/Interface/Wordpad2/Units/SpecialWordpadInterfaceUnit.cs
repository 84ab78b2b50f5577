/*
 * Shows a picker of special characters in pages of 4 rows by 6 columns, with 3 pages in all.
 * Broadcasts 1 to 12 each hold one row of 6 tab-separated characters as a list item. ShowPage
 * copies a page's four rows into four text sprites and shows a cursor grid over them, and HidePage
 * hides them again. GetCharacter maps a page, column and row back to a character with the same
 * layout.
 */
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Units;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Units
{
    public class SpecialWordpadInterfaceUnit : WordpadInterfaceUnit
    {
        private const int pageCount = 3;

        private const int rowCount = 4;

        private const int colsCount = 6;

        private ResourceReference cursorBox;

        private ResourceReference[] textRow = new ResourceReference[rowCount];

        /// <summary>
        /// The constructor reads 3 * 4 * 6 = 72 characters from this string, so it must hold at
        /// least that many.
        /// </summary>
        private const string specialCharacters = "@_&#\\*~°±²³µ¼½¾$¡¿àáâãäåæçèéêëìíîïðñòóôõöøùúûüýÿ→∆∏∑∂∞←≠≈≤≥√αβγδεζηθλπρω";

        public static int ColumnCount
        {
            get
            {
                return colsCount;
            }
        }
        public static int SpecialPages
        {
            get
            {
                return pageCount;
            }
        }
        public static int SpecialCharacterCount
        {
            get
            {
                return specialCharacters.Length;
            }
        }
        /// <summary>
        /// Returns '\0' for any position outside the string. For example, page 1, column 2, row 3
        /// gives 2 + 3*6 + 1*24 = 44.
        /// </summary>
        public static char GetCharacter(int page, int col, int row)
        {
            int index = col + row * colsCount + page * rowCount * colsCount;
            if (index >= 0 && index < specialCharacters.Length)
            {
                return specialCharacters[index];
            }
            return '\0';
        }
        public void HidePage(PaintStream paintStream)
        {
            for (int row = 0; row < rowCount; row++)
            {
                paintStream.AddChangeVisibility(textRow[row], false, false);
            }
            paintStream.AddChangeVisibility(cursorBox, false, false);
        }
        /// <summary>
        /// A page index outside 0 to 2 is ignored and nothing is added.
        /// </summary>
        public void ShowPage(PaintStream paintStream, int pageIndex)
        {
            if (pageIndex < 0 || pageIndex >= pageCount)
            {
                return;
            }
            for (int row = 0; row < rowCount; row++)
            {
                // Page p row r reads broadcast r + 1 + 4p, so page 2 row 3 uses broadcast 12, the
                // last row.
                paintStream.AddChangeText(textRow[row], Broadcasts[row + 1 + pageIndex * 4]);
                paintStream.AddChangeVisibility(textRow[row], true, false);
            }
            paintStream.AddChangeVisibility(cursorBox, true, false);
        }
        
        public SpecialWordpadInterfaceUnit()
        {
            int required = 1 + 12;
            CreateBroadcasts(required);
            int specialChar = 0;
            cursorBox = Sprite();
            // A tab space of 20 matches the 20-pixel grid cells, so each tab moves a character
            // into the next column.
            Broadcast.AddTabSpace(20);
            for (int i = 0; i < 12; i++)
            {
                string strLine = string.Empty;
                for (int j = 0; j < 6; j++)
                {
                    strLine += specialCharacters[specialChar++];
                    strLine += (char)9;//TAB needs to added between chars
                }
                WordpadString wordpadString = new WordpadString(strLine, ColourEnum.White, Response.Wordpad.Interface.FontSizeEnum.Huge, 160, 1);
                Broadcasts[1 + i].AddListItem(wordpadString, false);
            }
            for (int i = 0; i < 4; i++)
            {
                // Rows are drawn at y 18, 40, 62 and 84 and start hidden until ShowPage is called.
                Broadcast.AddCreateText(textRow[i] = Sprite(), new WordpadString(string.Empty, ColourEnum.White, Response.Wordpad.Interface.FontSizeEnum.Huge, 160, 1), 20, 18 + i * 22, false, TextAlignEnum.Left);
                Broadcast.AddChangeVisibility(textRow[i], false, false);
            }
            Broadcast.AddCreateRectangle(cursorBox, 20, 18, 20, 21, ColourEnum.Black, false);
            // A 120 by 84 grid split into 6 by 4 cells gives 20 by 21 cells, which is the size of
            // the cursor rectangle.
            Broadcast.AddCreateGrid(cursorBox, 20, 17, 120, 84, 6, 4, true, false);
            Broadcast.AddChangeVisibility(cursorBox, false, false);
            AddMainEntryCall(Broadcast);
        }
    }
}
