/*
 * Classifies what is on the system clipboard and writes players, identities, items and log tables
 * to it as tab-separated text. Parsing is done by ProcessGridText and ProcessListText, which are
 * called only from MostRecentFormat and fill the static fields behind GridText, ListText,
 * GridRows, GridColumns and ListRows, so MostRecentFormat must be read before those results mean
 * anything. Copied items go onto the clipboard under a custom format and are also kept as a static
 * array of clones, and IsItemsAvailable needs both. All state is static and shared across the
 * process.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core;
using System.Collections.Generic;
using MILATOR.Response.Core;
using System;
using System.Windows.Interop;
using MILATOR.Wordwall.Toolbox.Xml;
using MILATOR.Wordwall.Core.Behaviours.Log.Data;
using System.Text;
using MILATOR.Wordwall.Core.Behaviours.Log;
using MILATOR.Wordwall.View.Toolbox;

namespace MILATOR.Wordwall.Application.Clipboard
{
    public class ClipboardManager
    {
        /// <summary>
        /// Checks in priority order: the custom items format, then text, then an image. Text is a
        /// grid if any non-blank line has a tab; otherwise ListRows counts the pieces left after
        /// splitting on '\r' and '\n' separately. So "a\r\nb" gives 3 and is ListText, while "abc"
        /// gives 1 and is SimpleText. A trailing "\r\n" alone makes one line a list.
        /// </summary>
        public static ClipboardEnum MostRecentFormat
        {
            get
            {
                if (System.Windows.Clipboard.ContainsData(ItemsFormat))
                {
                    return ClipboardEnum.Items;
                }

                if (System.Windows.Clipboard.ContainsText())
                {
                    ProcessGridText();
                    if (GridColumns > 1)
                    {
                        return ClipboardEnum.GridText;
                    }

                    // Runs only when no line has a tab, so after a GridText result, ListText and
                    // ListRows may still hold an earlier parse.
                    ProcessListText();
                    if (ListRows > 1)
                    {
                        return ClipboardEnum.ListText;
                    }

                    return ClipboardEnum.SimpleText;
                }

                if (System.Windows.Clipboard.ContainsImage())
                {
                    return ClipboardEnum.Image;
                }

                return ClipboardEnum.None;
            }
        }


        /// <summary>
        /// Uses a different rule from MostRecentFormat and parses nothing. Text with no '\r' or
        /// '\n' is SimpleText. Otherwise any non-blank line without a tab makes it ListText, and
        /// all other text is GridText, including text whose lines are all blank.
        /// </summary>
        public static ClipboardEnum IsTextAvailable
        {
            get
            {
                bool isText = System.Windows.Clipboard.ContainsText(TextDataFormat.Text) || System.Windows.Clipboard.ContainsText(TextDataFormat.UnicodeText);
                if (!isText)
                {
                    return ClipboardEnum.None;
                }

                string textFormat = Text;
                if (!textFormat.Contains("\r") && !textFormat.Contains("\n"))
                {
                    return ClipboardEnum.SimpleText;
                }
                else
                {
                    string[] lines = textFormat.Split(new char[] { '\r', '\n' });
                    foreach (string line in lines)
                    {
                        if (!string.IsNullOrWhiteSpace(line) && !line.Contains("\t"))
                        {
                            return ClipboardEnum.ListText;
                        }
                    }
                    return ClipboardEnum.GridText;
                }
            }
        }


        /// <summary>
        /// Prefers Unicode text and falls back to the ANSI format, the same order both parse
        /// methods use.
        /// </summary>
        public static string Text
        {
            get
            {
                string ret;
    
                if (System.Windows.Clipboard.ContainsText(TextDataFormat.UnicodeText))
                {
                    ret = System.Windows.Clipboard.GetText(TextDataFormat.UnicodeText);
                }
                else
                {
                    ret = System.Windows.Clipboard.GetText(TextDataFormat.Text);
                }

                return ret;

            }
        }

        
        public static int ListRows { get; private set; }

        public static string[] ListText
        {
            get { return listText; }
        }

        private static void ProcessListText()
        {
            string text;

            if (System.Windows.Clipboard.ContainsText(TextDataFormat.UnicodeText))
            {
                text = System.Windows.Clipboard.GetText(TextDataFormat.UnicodeText);
            }
            else
            {
                text = System.Windows.Clipboard.GetText(TextDataFormat.Text);
            }

            // Each "\r\n" leaves an empty entry between its two characters, so "a\r\nb" becomes
            // ["a", "", "b"] and those blanks reach ListText.
            listText = text.Split(new char[] { '\r', '\n' }); 

            ListRows = listText.Length;
        }

        public static string[,] GridText
        {
            get { return gridText; }
        }

        /// <summary>
        /// Builds a table indexed [column, row] from tab-separated lines, skipping blank ones. The
        /// first pass finds the widest row and counts non-blank rows, and the second packs those
        /// rows into consecutive indices. For "a\tb\r\nc" the pieces are ["a\tb", "", "c"], so
        /// [0,0]="a", [1,0]="b", [0,1]="c" and [1,1] stays null. The array gets 3 rows, one per
        /// piece, so the used row count is GridRows, not the array length.
        /// </summary>
        private static void ProcessGridText()
        {
            string text;

            if (System.Windows.Clipboard.ContainsText(TextDataFormat.UnicodeText))
            {
                text = System.Windows.Clipboard.GetText(TextDataFormat.UnicodeText);
            }
            else 
            {
                text = System.Windows.Clipboard.GetText(TextDataFormat.Text);
            }

            string[] rows = text.Split(new char[] { '\r', '\n' }); 
            int classLimit = 0, classWidth = 0;

            foreach (string row in rows)
            {
                if (!string.IsNullOrWhiteSpace(row))
                {
                    string[] className = row.Split(new char[] { '\t' });
                    if (className.Length > classWidth)
                    {
                        classWidth = className.Length;
                    }
                    classLimit++;
                }
            }

            gridText = new string[classWidth, rows.Length];

            int index = 0;

            for (int x = 0; x < rows.Length; x++)
            {
                if (!string.IsNullOrWhiteSpace(rows[x]))
                {
                    string[] className = rows[x].Split(new char[] { '\t' });
                    for (int y = 0; y < className.Length; y++)
                    {
                        gridText[y, index] = className[y];
                    }

                    index++;
                }
            }

            GridColumns = classWidth;
            GridRows = classLimit;
        }

        /// <summary>
        /// Writes one forename-tab-surname line per player, with "\r\n" only between lines.
        /// Clearing first removes every older format, including copied items, so IsItemsAvailable
        /// becomes false.
        /// </summary>
        public static void Copy(List<Player> players)
        {
            System.Text.StringBuilder sb = new StringBuilder();
            int index = 0;
            foreach (Player player in players)
            {
                if (index != 0)
                {
                    sb.Append("\r\n");
                }
                sb.Append(player.Forename);
                sb.Append("\t");
                sb.Append(player.Surname);

                index++;
            }

            System.Windows.Clipboard.Clear();
            System.Windows.Clipboard.SetText(sb.ToString());

        }


        public static void Copy(List<PlayerIdentity> identities)
        {
            System.Text.StringBuilder sb = new StringBuilder();
            int index = 0;
            foreach (PlayerIdentity identity in identities)
            {
                if (index != 0)
                {
                    sb.Append("\r\n");
                }
                sb.Append(identity.Forename);
                sb.Append("\t");
                sb.Append(identity.Surname);

                index++;
            }

            System.Windows.Clipboard.Clear();
            System.Windows.Clipboard.SetText(sb.ToString());
        }

        public static int GridRows { get; private set; }

        public static int GridColumns { get; private set; }

        /// <summary>
        /// A null or empty list leaves the clipboard untouched. Each item is cloned into
        /// copiedItems and written as a row of its tag-stripped text plus additionalColumns
        /// tab-prefixed sub-texts; two items with additionalColumns 1 give "A\tA1\r\nB\tB1". Text
        /// and clones share one DataObject, so other programs can paste the text while this class
        /// detects its own format.
        /// </summary>
        public static void Copy(List<Item> items, int additionalColumns = 0)
        {
            if (items == null || items.Count == 0)
            {
                return;
            }

            string text = string.Empty;
            copiedItems = new Item[items.Count];
            int index = 0;

            foreach (Item item in items)
            {
                copiedItems[index++] = item.Clone();
                text += item.Text.StripTags();

                for (int i = 0; i < additionalColumns; i++)
                {
                    text += "\t" + item.GetSubText(i).StripTags();
                }

                // index has already been incremented here, so every item but the last gets a
                // separator.
                if (index < items.Count)
                {
                    text += "\r\n";
                }
            }

            System.Windows.Clipboard.Clear();
            System.Windows.DataObject data = new System.Windows.DataObject();
            data.SetText(text);
            data.SetData(ItemsFormat, copiedItems);
            System.Windows.Clipboard.SetDataObject(data);
        }

        /// <summary>
        /// Clones from the last item copy, which ItemCount and GetCopyOfItems serve; the clipboard
        /// entry under ItemsFormat is only tested for presence.
        /// </summary>
        private static Item[] copiedItems = null;

        public const string ItemsFormat = "Wordwall items";

        public static bool IsItemsAvailable
        {
            get
            {
                // False once anything else replaces the clipboard, even though copiedItems may
                // still hold clones.
                return System.Windows.Clipboard.ContainsData(ItemsFormat) && copiedItems != null && copiedItems.Length > 0;
            }
        }

        public static int ItemCount
        {
            get
            {
                if (copiedItems == null)
                {
                    return 0;
                }

                return copiedItems.Length;
            }
        }

        /// <summary>
        /// Returns the current clone array, then recopies it so the clipboard and copiedItems hold
        /// fresh clones and the next paste gets objects distinct from this one. Check
        /// IsItemsAvailable first, because a null copiedItems makes the List constructor throw.
        /// </summary>
        public static Item[] GetCopyOfItems()
        {
            Item[] result = copiedItems;
            Copy(new List<Item>(copiedItems), 0); // this makes copies of all the items
            return result;
        }

        public static bool IsImageAvailable
        {
            get
            {
                return System.Windows.Clipboard.ContainsImage();
            }
        }

        /// <summary>
        /// Wraps the clipboard bitmap as both the large and small source; any exception while
        /// reading or wrapping yields null.
        /// </summary>
        public static ImageResource Image
        {
            get
            {
                try
                {
                    BitmapSource clipboardImage = System.Windows.Clipboard.GetImage();
                    return new ImageResource(clipboardImage);
                }
                catch
                {
                    return null;
                }
            }
        }

        private static string[] listText = null;
        private static string[,] gridText = null;

        /// <summary>
        /// Writes a header row of headings joined by tabs, then one row per child holding
        /// ColumnLabeller(i, child) for each heading index. A "\r\n" is added only once text is
        /// non-empty, so no blank first line appears.
        /// </summary>
        public static void Copy(CompoundLogItem item)
        {
            string text = string.Empty;
            string line = string.Empty;

            foreach (string heading in item.Headings)
            {
                if (line != string.Empty)
                {
                    line += "\t";
                }

                line += heading;
            }
            if (text != string.Empty)
            {
                text += "\r\n";
            }
            text += line;
            line = string.Empty;

            foreach (LogItem child in item.Items)
            {
                for (int i = 0; i < item.Headings.Length; i++)
                {
                    if (line != string.Empty)
                    {
                        line += "\t";
                    }

                    line += item.ColumnLabeller(i, child);
                }
                if (text != string.Empty)
                {
                    text += "\r\n";
                }
                text += line;
                line = string.Empty;
            }

            System.Windows.Clipboard.Clear();
            System.Windows.Clipboard.SetText(text);
        }
    }


}
