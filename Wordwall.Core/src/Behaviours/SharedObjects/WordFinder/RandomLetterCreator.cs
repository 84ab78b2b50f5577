using System;
using System.Collections.Generic;
using MILATOR.Wordwall.Toolbox.Collections;

namespace MILATOR.Wordwall.Core.Behaviours._SharedObjects.WordFinder
{
    /// <summary>
    /// Deals random upper-case letters for the word-finder games. Letters are drawn from a bag
    /// weighted like English text, and about a third of every deal are vowels so that words can
    /// be made.
    /// </summary>
    internal class RandomLetterCreator
    {
        private const string Vowels = "AAAAAAAAAEEEEEEEEEEEEIIIIIIIIIOOOOOOOOUUUU";
        private const string Consonants = "BBCCDDDDFFGGGHHJKLLLLMMNNNNNNPPQRRRRRRSSSSTTTTTTVVWWXYYZ";

        private readonly Random random;

        public RandomLetterCreator()
        {
            random = new Random();
        }

        /// <summary>
        /// Returns letterCount letters in random order: a third of them (rounded up) vowels, the
        /// rest consonants.
        /// </summary>
        public List<char> GetLetters(int letterCount)
        {
            var letters = new List<char>();
            int vowelCount = (letterCount + 2) / 3;
            for (int index = 0; index < letterCount; index++)
            {
                var bag = index < vowelCount ? Vowels : Consonants;
                letters.Add(bag[random.Next(bag.Length)]);
            }
            // Shuffle, so the vowels are not all at the front.
            letters.Shuffle();
            return letters;
        }
    }
}
