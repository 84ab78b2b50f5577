/*
 * Packs string arrays into single strings and unpacks them, with character 0x7F between items and
 * 0x80 between groups of items. ArrayToData and ArrayOfArraysToData encode, and they remove any
 * delimiter characters found inside values rather than escaping them, so such values come back
 * altered. DataToArray and DataToArrayOfArrays decode by splitting on the same characters.
 */
using System;
using System.Linq;
using System.Text;

namespace MILATOR.Webgames.Shared
{
    public static class DataHelper
    {
        private const char itemDelimiterChar = '\x007F';
        private const char groupDelimiterChar = '\x0080';

        private static readonly string itemDelimiterString = itemDelimiterChar.ToString();
        private static readonly string groupDelimiterString = groupDelimiterChar.ToString();

        public static char ItemDelimiter
        {
            get
            {
                return itemDelimiterChar;
            }
        }

        public static char GroupDelimiter
        {
            get
            {
                return groupDelimiterChar;
            }
        }

        /// <summary>
        /// An empty array returns null, and a null item becomes an empty string. For example, {"a",
        /// null, "b"} gives a, delimiter, nothing, delimiter, b, which splits back into three items
        /// with an empty middle one.
        /// </summary>
        public static string ArrayToData(string[] array)
        {
            string ret = null;            
            foreach (string item in array)
            {
                string itemWithoutDelimiter = item != null ? item.Replace(itemDelimiterString, string.Empty) : string.Empty;
                if (ret == null)
                {
                    ret = itemWithoutDelimiter;
                }
                else
                {
                    ret += itemDelimiterString;
                    ret += itemWithoutDelimiter;
                }
            }

            return ret;
        }

        public static string ArrayOfArraysToData(string[][] arrayOfArrays)
        {
            StringBuilder builder = new StringBuilder();
            bool first = true;
            foreach (string[] tArr in arrayOfArrays)
            {
                if (!first)
                    builder.Append(groupDelimiterString);
                first = false;

                // An empty inner array makes ArrayToData return null, so it is written as an empty
                // group, and DataToArrayOfArrays reads that back as one empty string, not an empty
                // array. Group delimiters inside values are turned into spaces.
                builder.Append((ArrayToData(tArr) ?? string.Empty).Replace(groupDelimiterString, " "));
            }

            return builder.ToString();
        }

        /// <summary>
        /// String.Split always returns at least one element, so empty data gives a single empty
        /// string.
        /// </summary>
        public static string[] DataToArray(string data, bool useGroupDelimiter = false)
        {
            if (useGroupDelimiter)
                return data.Split(new char[1] { groupDelimiterChar });

            return data.Split(new char[1] { itemDelimiterChar });
        }

        public static string[][] DataToArrayOfArrays(string data)
        {
            int counter = 0;
            string[] stringArray = data.Split(new char[1] { groupDelimiterChar });
            string[][] arrayOfArrays = new string[stringArray.Length][];
            foreach (string arr in stringArray)
                arrayOfArrays[counter++] = arr.Split(new char[1] { itemDelimiterChar });

            return arrayOfArrays;
        }
    }
}
