/*
 * Works on Wordwall XML, where values sit in one-letter tags: <i> for integers, <f> for floats,
 * <e> for equations, <t> for tallies and <n> for text. The string extensions rename or strip tags
 * and split content into word and punctuation tokens. The helper strips tags and comma group
 * separators and parses what is left into numbers. It also checks whether text would parse and
 * wraps values back in the matching tag. Empty input reads as zero, wraps as a zero element, and
 * passes the Can… checks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace MILATOR.Wordwall.Toolbox.Xml
{
    public static class StringExtensions
    {
        public static string SwapTags(this string input, string oldTag, string newTag)
        {
            // Only bare tags match, so "<b>" and "</b>" become the new tag while "<b class=x>"
            // stays untouched.
            input = input.Replace(@"<" + oldTag + ">", @"<" + newTag + ">");
            input = input.Replace(@"</" + oldTag + ">", @"</" + newTag + ">");
            return input;
        }

        public static string StripTags(this string input)
        {
            if (input == null) return null;
            // Any run from '<' to the next '>' counts as a tag, so "a < b > c" loses "< b >" as
            // well.
            var removeTags = new Regex("(<\\/?[^>]+>)");
            string output = input;
            foreach (Match match in removeTags.Matches(input))
            {
                // Each matched tag text is removed everywhere it occurs, so a repeated tag is
                // cleared by its first match and later matches remove nothing more.
                output = output.Replace(match.Value, string.Empty);
            }
            return output;
        }

        public static string[] SplitIntoWords(this string wordwallXml)
        {
            wordwallXml = wordwallXml.StripTags();
            // &amp; is decoded last, so "&amp;lt;" becomes the literal text "&lt;" rather than
            // "<".
            wordwallXml = wordwallXml.Replace(@"&gt;", ">").Replace("&lt;", "<").Replace("&amp;", "&");
            if (string.IsNullOrWhiteSpace(wordwallXml)) return new string[0];
            var result = new List<string>();
            var currentWord = string.Empty;

            foreach (var character in wordwallXml)
            {
                // Only the space character separates words; tabs and line breaks stay inside a
                // word.
                if (character == ' ')
                {
                    if (currentWord != string.Empty) result.Add(currentWord.Replace(">", "&gt;").Replace("<", "&lt;"));
                    currentWord = string.Empty;
                }
                else if (char.IsPunctuation(character) && character != '\'')
                {
                    if (currentWord != string.Empty) result.Add(currentWord.Replace(">", "&gt;").Replace("<", "&lt;"));
                    result.Add(char.ToString(character).Replace("&", "&amp;"));
                    currentWord = string.Empty;
                }
                else
                {
                    currentWord += character;
                }
            }
            if (currentWord != string.Empty) result.Add(currentWord.Replace(">", "&gt;").Replace("<", "&lt;"));
            return result.ToArray();
        }
    }

    public static class WordwallXmlHelper
    {
        /// <summary>
        /// Read Wordwall XML as an integer.
        /// Strips all tags and removes any commas used to group digits.
        /// </summary>
        public static int ConvertWordwallXmlToInteger(this string input)
        {
            if (string.IsNullOrWhiteSpace(input))
            {
                return 0;
            }
            // "<i>1,234</i>" becomes "1234" and parses directly; every comma is removed, so "2,5"
            // reads as 25.
            input = StringExtensions.StripTags(input).Replace(@",", string.Empty);
            int toInteger;
            if (int.TryParse(input, out toInteger))
            {
                return toInteger;
            }
            double toDouble;
            // Non-integer text such as "2.5" parses with the invariant culture and Math.Round's
            // default round-to-even, giving 2, while "3.5" gives 4.
            if (double.TryParse(input, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out toDouble))
            {
                return (int)Math.Round(toDouble);
            }
            // Text that parses neither way gives 0, the same as empty input.
            return 0;
        }

        /// <summary>
        /// Read Wordwall XML as a double (float).
        /// Strips all tags and removes any commas used to group digits.
        /// </summary>
        public static double ConvertWordwallXmlToFloat(this string input)
        {
            if (string.IsNullOrWhiteSpace(input))
            {
                return 0.0;
            }
            input = StringExtensions.StripTags(input).Replace(@",", string.Empty);
            double toDouble;
            // The invariant culture makes '.' the decimal point; unparseable text gives 0.0.
            if (double.TryParse(input, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out toDouble))
            {
                return toDouble;
            }
            return 0.0;
        }

        public static bool CanConvertIntegerToWordwallXml(string input)
        {
            if (string.IsNullOrWhiteSpace(input))
            {
                // Empty input is accepted because the converters turn it into a zero element.
                return true;
            }
            input = StringExtensions.StripTags(input).Replace(@",", string.Empty);
            int test;
            return int.TryParse(input, out test);
        }

        public static bool CanConvertFloatToWordwallXml(string input)
        {
            if (string.IsNullOrWhiteSpace(input))
            {
                return true;
            }
            input = StringExtensions.StripTags(input).Replace(@",", string.Empty);
            double test;
            // Parsed with the current culture's default number style.
            return double.TryParse(input, out test);
        }

        /// <summary>
        /// Converts input to Wordwall Integer XML.
        /// Returns a zero integer element for empty input.
        /// </summary>
        public static string ConvertIntegerToWordwallXml(string input)
        {
            if (string.IsNullOrWhiteSpace(input))
            {
                //assume zero for empty
                return @"<i>0</i>";
            }
            // The stripped, comma-free text is wrapped without parsing;
            // CanConvertIntegerToWordwallXml is what tells whether it reads as an integer.
            return @"<i>" + StringExtensions.StripTags(input).Replace(@",", string.Empty) + @"</i>";
        }

        /// <summary>
        /// Converts input to valid Wordwall Integer XML.
        /// </summary>
        public static string ConvertIntegerToWordwallXml(this int input)
        {
            return @"<i>" + input + @"</i>";
        }

        public static string ConvertFloatToWordwallXml(double input)
        {
            // The invariant culture keeps '.' as the decimal point whatever the UI culture, so 2.5
            // becomes "<f>2.5</f>".
            return @"<f>" + input.ToString(CultureInfo.InvariantCulture) + @"</f>";
        }

        public static string ConvertFloatToWordwallXml(float input)
        {
            return @"<f>" + input.ToString(CultureInfo.InvariantCulture) + @"</f>";
        }

        /// <summary>
        /// Converts input to Wordwall Float XML.
        /// Returns a zero float element for empty input.
        /// </summary>
        public static string ConvertFloatToWordwallXml(string input)
        {
            if (string.IsNullOrWhiteSpace(input))
            {
                //assume zero for empty
                return @"<f>0</f>";
            }
            return @"<f>" + StringExtensions.StripTags(input).Replace(@",", string.Empty) + @"</f>";
        }

        /// <summary>
        /// This and the tally and text wrappers insert their input unchanged, with no escaping, so
        /// any markup it holds stays in the result.
        /// </summary>
        public static string ConvertEquationToWordwallXml(string input)
        {
            return @"<e>" + input + @"</e>";
        }

        public static string ConvertTallyToWordwallXml(int input)
        {
            return @"<t>" + input + @"</t>";
        }

        public static string ConvertTextToWordwallXml(string input)
        {
            return @"<n>" + input + @"</n>";
        }
    }
}
