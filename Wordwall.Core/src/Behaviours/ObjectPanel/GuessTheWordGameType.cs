/*
 * Three guess-the-word variants: codebreaker, anagram and hangman.
 */
namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
	public enum GuessTheWordGameType
	{
		Codebreaker,
		Anagram,
		Hangman,
	}
}
