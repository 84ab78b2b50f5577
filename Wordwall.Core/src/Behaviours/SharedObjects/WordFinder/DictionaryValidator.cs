/*
 * Checks a word against the long dictionary. It upper-cases the word, looks up its sorted letters,
 * then requires an exact match within that anagram group. For example, tops becomes TOPS with key
 * OPST, and it is valid if TOPS is listed under that key.
 */
namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.WordFinder
{
    class DictionaryValidator : IDictionaryValidator
    {
        private readonly Helpers.DictionaryHelper dictionaryHelper;

        public DictionaryValidator(Helpers.DictionaryHelper dictionaryHelper)
        {
            this.dictionaryHelper = dictionaryHelper;
        }

        public bool IsWordValid(string word)
        {
            var dictionary = dictionaryHelper.GetLongDictionary();

            string wordUpper = word.ToUpper();
            string wordAlpha = dictionaryHelper.Alphabetise(wordUpper);
            
            System.Collections.Generic.List<string> wordList;
            return dictionary.TryGetValue(wordAlpha, out wordList) && wordList.Contains(wordUpper);
        }
    }
}
