/*
 * String helpers: a prefix test with optional case matching, and a joiner that puts each list item
 * on its own line.
 */
using System.Collections.Generic;

namespace MILATOR.Wordwall.Toolbox.TextAndNumber
{
    public static class StringExtensions
    {
        public static bool StartsWith(this string text, string query, bool matchCase = false)
        {
            // Null on either side, or a query longer than the text, gives false instead of
            // throwing; an empty query gives true.
            if(text == null || query == null || text.Length < query.Length)
            {
                return false;
            }

            var subString = text.Substring(0, query.Length);
            if(matchCase)
            {
                return subString == query;
            }

            return query.ToLower() == subString.ToLower();
        }

        public static string ToLines(this List<string> list)
        {
            // Items are joined with CRLF and no trailing break; an empty list gives an empty
            // string.
            if (list == null) return string.Empty;

            var output = string.Empty;
            bool first = true;
            foreach (var element in list)
            {
                if (!first) output += "\r\n";
                output += element;
                first = false;
            }

            return output;
        }
    }
}
