/*
 * Turns integers into display labels. These are a letter from a supplied alphabet and an ordinal
 * rank chosen by the current UI culture's LCID. ToIndex picks among a numbered form, a rank and a
 * question abbreviation from the localization resources. Parity tests are also here.
 */
using System.Threading;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Toolbox.TextAndNumber
{
    public static class IntExtensions
    {
        public static string ToLetter(this int value, string pollAlphabet)
        {
            // Negative values or values past the alphabet's end give an empty string instead of
            // throwing.
            if (value >= 0 && value < pollAlphabet.Length)
            {
                return pollAlphabet[value].ToString();
            }
            return string.Empty;
        }

        public static string FormatAsRank(this int zeroBasedIndex)
        {
            var oneBasedIndex = zeroBasedIndex + 1;

            int languageCode = Thread.CurrentThread.CurrentUICulture.LCID;
            // Only these exact LCIDs get a localized suffix; every other culture, including other
            // English regions, gets "N.", so index 2 gives "3.".
            switch (languageCode)
            {
                case 1033: // en-US
                case 2057: // en-GB
                case 4105: // en-CA
                    return FormatAsRank_English(oneBasedIndex);
                case 1049: // ru-RU
                    return FormatAsRank_Russian(oneBasedIndex);
                case 1053: // sv-SE
                    return FormatAsRank_Swedish(oneBasedIndex);
                default:
                    return oneBasedIndex.ToString() + @".";
            }
        }

        private static string FormatAsRank_Russian(int oneBasedIndex)
        {
            var number = oneBasedIndex.ToString();
            return number + @"-й";
        }

        private static string FormatAsRank_Swedish(int oneBasedIndex)
        {
            var number = oneBasedIndex.ToString();
            // Only the last digit counts, so 1, 2, 11 and 21 get ":a" while 3 and 12 get ":e".
            switch (oneBasedIndex%10)
            {
                case 1:
                case 2:
                    return number + @":a";
                default:
                    return number + @":e";
            }
        }

        private static string FormatAsRank_English(int oneBasedIndex)
        {
            var number = oneBasedIndex.ToString();
            // Last two digits of 11 to 13 override the last digit, so 11, 112 and 213 take "th"
            // while 21, 102 and 33 take "st", "nd" and "rd".
            var hundreds = oneBasedIndex%100;
            switch (hundreds)
            {
                case 11:
                case 12:
                case 13:
                    return number + @"th";
            }

            switch (oneBasedIndex%10)
            {
                case 1:
                    return number + @"st";
                case 2:
                    return number + @"nd";
                case 3:
                    return number + @"rd";
                default:
                    return number + @"th";
            }
        }

        public static bool IsOdd(this int value)
        {
            // Compared with zero because a negative odd value leaves -1, so -3 counts as odd.
            return value%2 != 0;
        }

        public static bool IsEven(this int value)
        {
            return value%2 == 0;
        }

        /// <summary>
        /// Each form shows a one-based number from a zero-based index: 0 gives "1." as Ordinal,
        /// "1st" as Rank under en-US, and the resource abbreviation plus "1" as Question; other
        /// types give an empty string.
        /// </summary>
        public static string ToIndex(this int index, IndexEnum indexType)
        {
            switch (indexType)
            {
                case IndexEnum.Ordinal:
                    var answerNumber = index + 1;
                    return answerNumber + @".";
                case IndexEnum.Rank:
                    return index.FormatAsRank();
                case IndexEnum.Question:
                    var questionNumber = index + 1;
                    return Resources.ContentQuizQuestionAbbreviation + questionNumber;
                default:
                    return string.Empty;
            }
        }
    }
}
