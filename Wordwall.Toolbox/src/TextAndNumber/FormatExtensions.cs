/*
 * Fills a "{0}" template with a number. When the UI language is English and the number is not 1,
 * it also pluralises the word after the number by its last letter. That word is taken to end just
 * before the second space at or after "{0}".
 */
using System;
using System.Threading;

namespace MILATOR.Wordwall.Toolbox.TextAndNumber
{
    public static class FormatExtensions
    {
        private static bool IsEnglish
        {
            get
            {
                return Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == @"en";
            }
        }

        public static string FormatEx(this string text, int number)
        {
            var indexOf = text.IndexOf("{0}");
            if (indexOf == -1)
            {
                return text;
            }

            var result = string.Format(text, number);

            // Non-English text and the count 1 come back as formatted; 0 and every other count are
            // pluralised.
            if (!IsEnglish || number == 1)
            {
                return result;
            }

            try
            {
                // "{0} apple left" with 3: the spaces sit at 3 and 9, text[8] is 'e', and the
                // result is "3 apples left".
                var indexOfNextSpace = text.IndexOf(' ', indexOf);
                var indexOfNextSpace2 = text.IndexOf(' ', indexOfNextSpace + 1);

                var characterBeforeNextSpace2 = '\0';
                if (indexOfNextSpace2 > 0)
                {
                    characterBeforeNextSpace2 = text[indexOfNextSpace2 - 1];
                }

                string addition;
                // A word ending in 's' takes "es" ("bus" to "buses"); one ending in 'y' loses the
                // 'y' for "ies" ("berry" to "berries").
                switch (characterBeforeNextSpace2)
                {
                    case 's':
                        addition = @"es";
                        break;
                    case 'y':
                        addition = @"ies";
                        break;
                    default:
                        addition = @"s";
                        break;
                }

                // With no second space the word ends the text, so the ending is appended: "{0}
                // apple" with 3 gives "3 apples".
                if (characterBeforeNextSpace2 != '\0')
                {
                    // The character's place in the formatted text, where the number stands for "{0}"; a 'y' gives way to "ies".
                    var position = indexOfNextSpace2 - 1 + result.Length - text.Length;
                    var kept = characterBeforeNextSpace2 == 'y' ? position : position + 1;
                    return result.Substring(0, kept) + addition + result.Substring(position + 1);
                }
                else
                {
                    return result + addition;
                }
            }
            catch (Exception)
            {
                return result;
            }
        }
    }
}
