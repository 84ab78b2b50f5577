/*
 * Decodes a dash-separated sketch string into lines for display. The first item holds a type
 * letter whose case picks the sketch mode. Each later item holds a line's width and colour digits
 * followed by four-character point groups, and TextToCoord turns each group into an x and y
 * coordinate.
 */
using System;
using System.Collections.Generic;
using MILATOR.Webgames.Shared;

namespace MILATOR.Response.Webgame.Interface.Sketch
{
    /// <summary>
    /// Utility class to handle details of sketch encodings.
    /// </summary>
    static class SketchHelper
    {
        /// <summary>
        /// Reads two characters as base-32 digits, with '0'-'9' giving 0-9 and 'A' upward giving 10
        /// upward. For example, "1A" gives 1*32+10 = 42.
        /// </summary>
        private static int TextToCoord(string text)
        {
            int high = text[0];
            int low = text[1];
            if (high >= 65)
            {
                high -= 65 - 10;
            }
            else
            {
                high -= 48;
            }

            if (low >= 65)
            {
                low -= 65 - 10;
            }
            else
            {
                low -= 48;
            }

            return high * 32 + low;
        }

        /// <summary>
        /// Attempts to decode sketch data into lines for display.
        /// </summary>
        public static bool ParseSketchData(string data, out List<Line> lines, out SketchEnum mode)
        {
            lines = new List<Line>();
            string[] items = data.Split(new char[] { '-' });
            
            mode = SketchEnum.White;

            if (items.Length < 2)
                return false;

            try
            {
                // An empty first item makes this index throw, which the catch turns into false; a
                // lowercase letter selects Black, otherwise mode stays White.
                char c = items[0][0];
                if (Char.IsLower(c))
                {
                    c = Char.ToUpper(c);
                    mode = SketchEnum.Black;
                }

                switch (c)
                {
                    case 'A':
                        Line line;
                        string item;

                        for (int i = 1; i < items.Length; i++)
                        {
                            item = items[i];
                            if (!String.IsNullOrEmpty(item) && item.Length > 5) // Width (1 char) + Colour (1 char) + one coord (2x2 chars)
                            {
                                line = new Line();
                                // Subtracting 48 turns an ASCII digit into its value, so '3' gives
                                // width 3.
                                line.Width = item[0] - 48;
                                line.Colour = item[1] - 48;
                                line.Points = new List<Point>();

                                int x, y, j;
                                // Each point takes four characters; a leftover shorter than four
                                // makes Substring throw, and the whole parse then returns false.
                                for(j = 2; j < item.Length; j += 4)
                                {
                                    x = TextToCoord(item.Substring(j, 2));
                                    y = TextToCoord(item.Substring(j + 2, 2));
                                    // Coordinates are divided by 1024 and 768, so x=512 becomes
                                    // 0.5.
                                    line.Points.Add(new Point() { X = (x / 1024.0), Y = (y / 768.0) });
                                }
                                lines.Add(line);
                            }
                        }
                        break;

                    default:
                        return false;
                }
            }
            catch (Exception) { return false; }
            return true;
        }
    }
}
