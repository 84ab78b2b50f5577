/*
 * Checks that every content item, with tags stripped, has at least one space-separated word of
 * three or more distinct characters, compared case-insensitively by upper-casing. The first item
 * that fails sets Error to the formatted message and ends the check. When all items pass, Error is
 * cleared.
 */
using System.Collections.Generic;
using System.Linq;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.Core.Behaviours.Validity
{
    internal class CanMakeAnagramValidityBehaviour : SilentBehaviour, IValidityBehaviour
    {
        private const int minimumUniqueLetters = 3;

        public bool IsValid
        {
            get
            {
                foreach (var contentItem in (List<Item>)Game.ContentData.Items)
                {
                    var text = contentItem.Text.StripTags();
                    if (!CanMakeAnagram(text))
                    {
                        Error = string.Format(Resources.GameGuessTheWordMinUniqueLetters, minimumUniqueLetters);
                        return false;
                    }
                }
                Error = null;
                return true;
            }
        }

        private static bool CanMakeAnagram(string text)
        {
            // One qualifying word is enough: "zoo ant" passes on "ant", while "zoo bb" fails with
            // two distinct letters and one.
            var words = text.Split(' ');
            foreach (var word in words)
                if (!string.IsNullOrWhiteSpace(word) && HasEnoughLetters(word))
                    return true;

            return false;
        }

        private static bool HasEnoughLetters(string word)
        {
            var letters = string.Empty;

            // Any character counts, not only letters, and the loop stops as soon as the third
            // distinct one is seen.
            foreach (var letter in word.ToUpper())
            {
                if (!letters.Contains(letter))
                {
                    letters += letter;
                    if (letters.Length >= minimumUniqueLetters)
                        return true;
                }
            }

            return false;
        }

        public string Error { get; private set; }
    }
}
