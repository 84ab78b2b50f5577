/*
 * Loads word lists from embedded text resources into lookups keyed by each word's letters in
 * sorted order, so anagrams share a key. It can also filter the short list down to the words
 * spelled only from a given letter set. Each list is read on first request and then cached in a
 * field for the life of the instance. Words are upper-cased on load, so a caller must upper-case a
 * word before sorting its letters to find a matching key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace MILATOR.Wordwall.Core.Behaviours.Helpers
{
    class DictionaryHelper
    {
        Dictionary<string, List<string>> shortDictionary;

		Dictionary<string, List<string>> longDictionary;

        /// <summary>
        /// Sorts the characters by char value, which gives the key shared by all anagrams: STOP,
        /// POTS and TOPS all become OPST.
        /// </summary>
        public string Alphabetise(String input)
        {
            char[] characters = input.ToCharArray();

            Array.Sort(characters);    

            return new string(characters);
        }

        /// <summary>
		/// The long word list, keyed by alphabetised letters, with the words they make
		/// </summary>
        public Dictionary<string, List<string>> GetLongDictionary()
		{
			// The resource is read only on the first call, and later calls return the cached
			// lookup.
			if (longDictionary == null)
			{
				longDictionary = LoadDictionary("MILATOR.Wordwall.Core.Resources.wordfinder_long.txt");
			}

			return longDictionary;
		}

        /// <summary>
		/// The short word list, keyed by alphabetised letters, with the words they make
		/// </summary>
        public Dictionary<string, List<string>> GetShortDictionary()
        {
            // Uses the same lazy caching as the long list, with its own field.
            if (shortDictionary == null)
            {
                shortDictionary = LoadDictionary("MILATOR.Wordwall.Core.Resources.wordfinder_short.txt");
            }

            return shortDictionary;
        }

        /// <summary>
        /// Only whether each letter is present is checked, not how often it occurs, so with letters
        /// A and B the word ABBA qualifies.
        /// </summary>
        public List<string> GetReducedDictionary(List<char> availableLetters)
        {
            List<char> distinctLetters = new List<char>();
            foreach (char c in availableLetters)
            {
                if (distinctLetters.Contains(c) == false)
                {
                    distinctLetters.Add(c);
                }
            }

            List<string> reducedShortDictionary = new List<string>();
            reducedShortDictionary.Capacity = 10000; // This is approximately how many words will be in here

            // Called to make sure the short list is loaded, because the loop below reads the field
            // directly.
            GetShortDictionary();
            foreach (List<string> letterGroup in shortDictionary.Values)
            {
                foreach (string entry in letterGroup)
                {
                    bool canMakeWord = true;
                    foreach (char c in entry)
                    {
                        if (distinctLetters.Contains(c) == false)
                        {
                            canMakeWord = false;
                            break;
                        }
                    }
                    if (canMakeWord)
                    {
                        reducedShortDictionary.Add(entry);
                    }
                }
            }

            return reducedShortDictionary;
        }

        Dictionary<string, List<string>> LoadDictionary(string dictionaryResourcePath)
		{
			Dictionary<string, List<string>> dictionary = new Dictionary<string, List<string>>();

			// Load resource
			var assembly = Assembly.GetExecutingAssembly();
			using (Stream stream = assembly.GetManifestResourceStream(dictionaryResourcePath))
			using (StreamReader reader = new StreamReader(stream))
			{
				string word;
				// Each line holds one word, which is upper-cased and filed under its sorted
				// letters, so lines that are anagrams end up in one list in file order.
				while ((word = reader.ReadLine()) != null)
				{
					string wordUpper = word.ToUpper();
					string alphabetised = Alphabetise(wordUpper);

					List<string> wordList;
					if (dictionary.TryGetValue(alphabetised, out wordList))
					{
						dictionary[alphabetised].Add(wordUpper);
					}
					else
					{
						List<string> newWordList = new List<string>();
						newWordList.Add(wordUpper);
						dictionary.Add(alphabetised, newWordList);
					}
				}
			}

			return dictionary;
		}
    }
}
