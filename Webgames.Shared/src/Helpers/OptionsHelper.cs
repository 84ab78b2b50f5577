/*
 * Reads typed values out of an OptionValue array, which is a flat list of tag and value string
 * pairs. Every reader goes through FindOption, which returns the first value whose Tag equals the
 * requested tag, or null when the array is null or nothing matches; on null the reader returns its
 * defaultValue. List values are split with DataHelper, so they must be encoded with its
 * delimiters. ConvertToJson serialises the same pairs as one JSON object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using MILATOR.Webgames.Shared.ViewModels;

namespace MILATOR.Webgames.Shared.Helpers
{
    public static class OptionsHelper
    {
        /// <summary>
        /// Splits on the group delimiter rather than the item delimiter and skips blank groups, so
        /// each remaining group becomes one ObjectData. An option that is present but empty gives
        /// an empty list, not defaultValue.
        /// </summary>
        public static List<ObjectData> ReadAsObjectDataList(OptionValue[] options, string tag, List<ObjectData> defaultValue = null)
        {
            string value = FindOption(tag, options);
            if (value != null)
            {
                string[] objects = DataHelper.DataToArray(value, true);
                List<ObjectData> objList = new List<ObjectData>();
                foreach (string obj in objects)
                {
                    if (!string.IsNullOrWhiteSpace(obj))
                        objList.Add(new ObjectData(obj));
                }

                return objList;
            }

            return defaultValue;
        }
        /// <summary>
        /// This is a linear scan, so with duplicate tags the first one wins. The == comparison is
        /// ordinal and case-sensitive.
        /// </summary>
        public static string FindOption(string tag, OptionValue[] options)
        {
            if (options == null)
                return null;

            foreach (OptionValue option in options)
            {
                if (option.Tag == tag)
                    return option.Value;
            }
            return null;
        }

        public static string ConvertToJson(OptionValue[] options)
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("{");
            bool first = true;
            foreach (OptionValue option in options)
            {
                if (!first)
                {
                    builder.Append(",");
                }

                // Values are escaped with JavaScriptStringEncode and are always written as JSON
                // strings, so numbers and booleans arrive quoted, for example {"Count":"3"}. An
                // empty array gives {}.
                builder.Append("\"" + option.Tag + "\":\"" + HttpUtility.JavaScriptStringEncode(option.Value) + "\"");

                first = false;
            }

            builder.Append("}");

            return builder.ToString();
        }

        public static bool ReadAsBool(OptionValue[] options, string tag, bool defaultValue)
        {
            string value = FindOption(tag, options);
            bool retValue;
            // bool.TryParse accepts "true" or "false" in any letter case. Anything else, including
            // a missing option, returns defaultValue.
            if (Boolean.TryParse(value, out retValue))
                return retValue;

            return defaultValue;
        }

        public static int ReadAsInt(OptionValue[] options, string tag, int defaultValue)
        {
            string value = FindOption(tag, options);
            int retValue;
            if (int.TryParse(value, out retValue))
                return retValue;

            return defaultValue;
        }

        /// <summary>
        /// The result keeps one slot per item, and an item that fails to parse stays 0 so that
        /// later positions do not shift. For example, the items "1", "x", "3" give {1, 0, 3}.
        /// </summary>
        public static int[] ReadAsIntArray(OptionValue[] options, string tag, int[] defaultValue = null)
        {
            string strValue = FindOption(tag, options);
            if (strValue != null)
            {
                int counter = 0;
                string[] values = DataHelper.DataToArray(strValue);
                int[] intValues = new int[values.Length];
                int value;
                foreach (string item in values)
                {
                    if (int.TryParse(item, out value))
                        intValues[counter] = value;
                    counter++;
                }

                return intValues;
            }

            return defaultValue;
        }

        /// <summary>
        /// This is an extension method. An empty string value is returned as it is, and only a
        /// missing option falls back to defaultValue.
        /// </summary>
        public static string ReadAsString(this OptionValue[] options, string tag, string defaultValue = null)
        {
            string value = FindOption(tag, options);
            if (value != null)
                return value;

            return defaultValue;
        }

        public static string[] ReadAsStringArray(OptionValue[] options, string tag, string[] defaultValue = null, int[] sortList = null)
        {
            string value = FindOption(tag, options);
            if (value != null)
            {
                // Item i is placed at position sortList[i]. For example, items A, B, C with
                // sortList {2, 0, 1} give {B, C, A}. If sortList has more entries than there are
                // items, or holds an index outside its own length, an IndexOutOfRangeException is
                // thrown.
                if (sortList != null)
                {
                    string[] unsorted = DataHelper.DataToArray(value);
                    string[] sorted = new string[sortList.Length];
                    int counter = 0;
                    foreach (int item in sortList)
                        sorted[item] = unsorted[counter++];

                    return sorted;
                }
                else
                {
                    return DataHelper.DataToArray(value);
                }
            }

            return defaultValue;
        }

        public static string[][] ReadAsStringArrayOfArrays(OptionValue[] options, string tag, string[][] defaultValue)
        {
            string value = FindOption(tag, options);
            if (value != null)
                return DataHelper.DataToArrayOfArrays(value);

            return defaultValue;
        }
    }
}
