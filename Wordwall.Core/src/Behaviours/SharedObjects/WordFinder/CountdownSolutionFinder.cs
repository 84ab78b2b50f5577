/*
 * Finds every dictionary word that uses some of the given letters, each letter at most as often as
 * it appears. The letters are sorted, and every non-empty subset is listed in that sorted order.
 * Each subset is looked up in the helper's short dictionary, and the words found are gathered once
 * each and sorted longest first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.Properties;

namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.WordFinder
{
    class CountdownSolutionFinder : ISolutionFinder
    {
        public CountdownSolutionFinder(DictionaryHelper dictionaryHelper)
        {
            matchingWords = new List<string>();
            this.dictionaryHelper = dictionaryHelper;
        }

        public void Initialize(List<char> letters)
        {
            alphabetisedDictionary = dictionaryHelper.GetShortDictionary();

            string lettersString = string.Empty;
            foreach (char letter in letters)
            {
                lettersString += letter;
            }

            alphabetisedLetters = dictionaryHelper.Alphabetise(lettersString);

            // With n letters there are 2^n - 1 masks, so nine letters produce up to 511 subsets.
            subsets = GetListOfSubsets(alphabetisedLetters);

            MatchWords();

            // OrderByDescending is stable, so words of equal length keep the order in which they
            // were found.
            matchingWords = matchingWords.OrderByDescending(w => w.Length).ToList();
        }

        private void MatchWords()
        {
            foreach (var subset in subsets)
            {
                var words = new List<string>();
                // Each subset is used directly as a key, so a word is found only if the short
                // dictionary lists it under that exact letter string.
                if (alphabetisedDictionary.TryGetValue(subset, out words))
                {
                    foreach (var word in words)
                    {
                        if (!matchingWords.Contains(word))
                        {
                            matchingWords.Add(word);
                        }
                    }
                }
            }
        }

        private List<string> GetListOfSubsets(string alphabetisedString)
        {
            List<string> subsetsOfAlphaString = new List<string>();
            double numberOfSubsets = Math.Pow(2, alphabetisedString.Length);

            // Counting down from all bits set skips zero, so the empty subset never appears.
            // Duplicate letters give equal subsets from different masks: for "EEL", masks 3 and 5
            // both yield "EL", and the list keeps one.
            for (int i = (int)(numberOfSubsets -1); i > 0; i--)
            {
                string subset = ReturnSubset(i, alphabetisedString);

                if(!subsetsOfAlphaString.Contains(subset))
                {
                    subsetsOfAlphaString.Add(subset);
                }
            }

            return subsetsOfAlphaString;
        }
        private int[] GetIntBinaryArray(int number, int lengthOfArray)
        {
            int[] intArray = new int[lengthOfArray];

            // Bit i is written to index length - 1 - i, so the highest bit maps to the first
            // letter: mask 5 with "AET" gives 1, 0, 1, and ReturnSubset returns "AT".
            int j = (lengthOfArray) - 1;

            for (int i = 0; i < lengthOfArray; i++)
            {
                if ((number & (1 << i)) != 0)
                    intArray[j] = 1;
                else
                    intArray[j] = 0;
                j--;
            }
            return intArray;
        }
        private string ReturnSubset(int index, string alphabetisedString)
        {
            var intArr = GetIntBinaryArray(index, alphabetisedString.Length);

            string subset = string.Empty;
            for (int i = 0; i < alphabetisedString.Length; i++)
            {
                if (intArr[i] == 1)
                {
                    subset += alphabetisedString[i];
                }
            }

            return subset;
        }

        public List<string> GetWords()
        {
            return matchingWords;
        }

        Dictionary<string, List<string>> alphabetisedDictionary;
        List<string> matchingWords;
        List<string> subsets;
        string alphabetisedLetters;
        readonly DictionaryHelper dictionaryHelper;
    }
}
