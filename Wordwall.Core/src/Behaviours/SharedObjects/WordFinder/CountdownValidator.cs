/*
 * Checks that a typed word can be made from the pool of letters set by Addletters, comparing each
 * typed character in upper case.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.WordFinder
{
    class CountdownValidator : IKeystrokeValidator
    {
        private void FillLetterArray(IEnumerable<char> lettersIn)
        {
            List<char> letterlist = lettersIn.ToList();

            letters = new char[letterlist.Count()];

            int count = 0;
            foreach (var letter in letterlist)
            {
                letters[count] = letter;
                count++;
            }
        }

        public void Addletters(IEnumerable<char> letterList)
        {
            FillLetterArray(letterList);
        }

        public bool IsStringValid(string word)
        {
            // The word must be non-empty, since Last throws otherwise. Every letter but the last
            // is taken out of a copy of the pool, and the last must remain in it: pool A, B, C
            // accepts "ba" but not "bb".
            var finalChar = word.Last();
            var firstLetters = word.Substring(0, word.Length - 1);

            var usedLetters = new List<char>(letters);

            foreach (char letter in firstLetters)
            {
                // First throws InvalidOperationException when a typed letter is not in the pool at
                // all.
                char removedChar = letters.First(l => l == Char.ToUpper(letter));
                usedLetters.Remove(removedChar);
            }

            return usedLetters.Any(l => l == Char.ToUpper(finalChar));
        }

        char[] letters;
    }
}
