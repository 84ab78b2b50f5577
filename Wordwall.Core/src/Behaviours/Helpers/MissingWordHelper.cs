using System;
using System.Collections.Generic;
using System.Text;
using MILATOR.Wordwall.Core.ContentDatas;

namespace MILATOR.Wordwall.Core.Behaviours.Helpers
{
    /// <summary>
    /// The words of a missing word text, where each missing word is written in square brackets,
    /// e.g. "The [cat] sat on the [mat].".
    /// </summary>
    public class MissingWordInfo
    {
        public MissingWordInfo()
        {
            AllWords = new List<string>();
            MarkupWords = new List<string>();
            PositionOfMarkup = new List<int>();
        }

        /// <summary>
        /// Every word in order, missing words still in brackets; a null entry stands for a line
        /// break and is not counted as a word.
        /// </summary>
        public List<string> AllWords { get; private set; }

        /// <summary>
        /// The missing words in order, without brackets.
        /// </summary>
        public List<string> MarkupWords { get; private set; }

        /// <summary>
        /// The word index (nulls not counted) of each missing word.
        /// </summary>
        public IList<int> PositionOfMarkup { get; private set; }

        /// <summary>
        /// Is any missing word given twice (ignoring case)?
        /// </summary>
        public bool HasMarkupDuplicates
        {
            get
            {
                var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (string word in MarkupWords)
                {
                    if (!seen.Add(word))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool IsMarkupPosition(int wordIndex)
        {
            return PositionOfMarkup.Contains(wordIndex);
        }
    }

    /// <summary>
    /// Splits the text of a missing word activity into its words.
    /// </summary>
    public static class MissingWordHelper
    {
        /// <summary>
        /// Words are separated by white space; a bracketed missing word may hold spaces and is
        /// split from any text touching it, so "[mat]." gives "[mat]" and ".".
        /// </summary>
        public static MissingWordInfo CreateWords(SoloWithMarkupData contentData)
        {
            var info = new MissingWordInfo();
            var soloItem = contentData.SoloItem;
            string text = soloItem == null ? null : soloItem.Text;
            if (string.IsNullOrEmpty(text))
            {
                return info;
            }

            string[] lines = text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
            int wordIndex = 0;
            for (int lineIndex = 0; lineIndex < lines.Length; lineIndex++)
            {
                if (lineIndex > 0 && info.AllWords.Count > 0)
                {
                    info.AllWords.Add(null);
                }

                var word = new StringBuilder();
                bool inMarkup = false;
                foreach (char c in lines[lineIndex])
                {
                    if (inMarkup)
                    {
                        word.Append(c);
                        if (c == ']')
                        {
                            AddWord(info, word, ref wordIndex);
                            inMarkup = false;
                        }
                    }
                    else if (c == '[')
                    {
                        AddWord(info, word, ref wordIndex);
                        word.Append(c);
                        inMarkup = true;
                    }
                    else if (char.IsWhiteSpace(c))
                    {
                        AddWord(info, word, ref wordIndex);
                    }
                    else
                    {
                        word.Append(c);
                    }
                }
                // An unclosed bracket is kept as plain text.
                AddWord(info, word, ref wordIndex);
            }

            return info;
        }

        private static void AddWord(MissingWordInfo info, StringBuilder word, ref int wordIndex)
        {
            string text = word.ToString();
            word.Length = 0;
            if (text.Trim().Length == 0)
            {
                return;
            }

            if (text.Length > 2 && text[0] == '[' && text[text.Length - 1] == ']' && text.Substring(1, text.Length - 2).Trim().Length > 0)
            {
                info.MarkupWords.Add(text.Substring(1, text.Length - 2).Trim());
                info.PositionOfMarkup.Add(wordIndex);
            }
            else if (text[0] == '[')
            {
                // "[]" or an unclosed bracket: plain text without the bracket.
                text = text.Replace("[", string.Empty).Replace("]", string.Empty);
                if (text.Trim().Length == 0)
                {
                    return;
                }
            }

            info.AllWords.Add(text);
            wordIndex++;
        }
    }
}
