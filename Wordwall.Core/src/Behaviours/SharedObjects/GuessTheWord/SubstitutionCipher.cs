using System;
using System.Collections.Generic;
using System.Linq;

namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.GuessTheWord
{
    /// <summary>
    /// A cipher that encodes characters passed in using an arbitrary set of substitutional characters.
    /// The cipher is meant to store its own key and allow for encryption only.  
    /// It was decided the game only needed encryption.  If decryption is ever needed then the 
    /// substitution dictionary should be used in the opposite direction.
    /// </summary>
    internal class SubstitutionCipher
    {
        private readonly string mixedUpUniqueCharacters;
        private readonly Dictionary<char, string> cipherDictionary;
        private const string Symbols = "☺☻☼♀♂○●♠♣♥♦♪♫▲▼►◄■□←↑→↓↔↕▬";

        /// <summary>
        /// Constructor of a substitution cipher - basically just creates a dictionary that maps the characters it knows about
        /// with the letters/numbers provided
        /// </summary>
        /// <param name="source"> The character pool that will be included as part of the cipher. 
        /// Duplicates and non character values are ignored. </param>
        /// <param name="output"> A value indicating how to create the substitutional characters.  
        /// Letters = alphabetically A-Z
        /// Numbers = numbers
        /// Symbols = symbols </param>
        public SubstitutionCipher(string source, GameOptions.CodebreakerEnum output)
        {
            // Maps each distinct encodable upper-case character to exactly one substitute; keys
            // are upper case, so Encrypt and GetIndex upper-case their input before lookup.
            cipherDictionary = new Dictionary<char, string>();

            mixedUpUniqueCharacters = this.CondenseAndMix(source);

            var symbolString = String.Empty;

            if (output == GameOptions.CodebreakerEnum.Symbols)
            {
                // The symbol pool is shuffled on every construction, so two ciphers built from the
                // same source give different substitutes.
                symbolString = Shuffle(Symbols);
            }

            // Numbers start at 1 and count only the characters that fall back to numbers, so after
            // 26 letters the 27th character maps to "1", not "27".
            var substitutionNumber = 1;
            for (var i = 0; i < this.mixedUpUniqueCharacters.Length; i++)
            {
                // Once output switches to Numbers it stays there for the rest of the loop, because
                // the local parameter is overwritten.
                if (output == GameOptions.CodebreakerEnum.Letters && i == 26 ||
                    output == GameOptions.CodebreakerEnum.Symbols && i == symbolString.Length)
                {
                    // if alphabetic characters are exhausted move to numbers
                    // if if symbols are exhausted, move to numbers
                    output = GameOptions.CodebreakerEnum.Numbers;
                }

                switch (output)
                {
                    case GameOptions.CodebreakerEnum.Letters:
                        this.cipherDictionary.Add(this.mixedUpUniqueCharacters[i], ((char)('A' + i)).ToString());
                        break;
                    case GameOptions.CodebreakerEnum.Numbers:
                        this.cipherDictionary.Add(this.mixedUpUniqueCharacters[i], (substitutionNumber++).ToString());
                        break;
                    case GameOptions.CodebreakerEnum.Symbols:
                        cipherDictionary.Add(this.mixedUpUniqueCharacters[i], symbolString[i].ToString());
                        break;
                }
            }
        }

        /// <summary>
        /// Encrypts a letter passed in applying the cipher.  If no key is found for the letter passed in no encryption is performed.
        /// </summary>
        /// <param name="letterIn">The character to encrypt.</param>
        /// <returns>The encrypted character, or the original character if no encryption key was found.</returns>
        public string Encrypt(char letterIn)
        {
            string retVal;
            // Lookup is by upper case, so 'a' and 'A' give the same substitute.
            if (this.cipherDictionary.TryGetValue(char.ToUpper(letterIn), out retVal))
            {
                return retVal;
            }

            // Spaces, punctuation and any character absent from the source pass through unchanged.
            return letterIn.ToString();
        }

        /// <summary>
        /// Uses the cipher to return the numeric location of the character in the source that the cipher was created with
        /// </summary>
        /// <param name="letterIn">The character to obtain the ordinal value for</param>
        /// <returns>The character's ordinal value, or -1 if not found in the cipher</returns>
        public int GetIndex(char letterIn)
        {
            // Returns the position in the shuffled pool, not in the original source; -1 when
            // absent.
            return mixedUpUniqueCharacters.IndexOf(char.ToUpper(letterIn));
        }

        /// <summary>
        /// Create a string of non repeating characters, no whitespace or punctuation, shuffled
        /// </summary>
        /// <param name="source">The raw character pool</param>
        private string CondenseAndMix(string source)
        {
            var formattedString = string.Empty;
            string uppercaseSource = source.ToUpper();
            foreach (var c in uppercaseSource)
            {
                if (IsCharacterEncodable(c))
                {
                    // Keeps only the first occurrence of each character, so the shuffled pool has
                    // no duplicates and Dictionary.Add never sees a repeated key.
                    if (!formattedString.Contains(c))
                    {
                        formattedString += c;
                    }
                }
            }

            return Shuffle(formattedString);
        }

        private static bool IsCharacterEncodable(char c)
        {
            // Only spaces and punctuation are dropped; other whitespace, digits and symbols are
            // still encodable.
            return !' '.Equals(c) && !char.IsPunctuation(c);
        }

        /// <summary>
        /// shuffle a string, creating a new string
        /// </summary>
        /// <param name="input">Source string</param>
        /// <returns>Shuffled string</returns>
        private static String Shuffle(String input)
        {
            // A new Random per call is seeded from the clock, so calls made close together can
            // produce the same order.
            var rnd = new Random();
            var shuffledString = String.Empty;

            // Picks and removes one character at a time; an empty input returns an empty string.
            while (input.Length != 0)
            {
                var i = rnd.Next(input.Length);
                shuffledString += input[i];
                input = input.Remove(i, 1);
            }
            return shuffledString;
        }
    }
}
