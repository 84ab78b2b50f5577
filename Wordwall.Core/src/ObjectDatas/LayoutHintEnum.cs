/*
 * Spacing hint for layout: none, word, space or letter spacing.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas
{
	public enum LayoutHintEnum
	{
		NoHint,
		WordSpacing,
		SpaceSpacing,
		LetterSpacing,
	}
}
