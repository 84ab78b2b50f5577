/*
 * Content entry kinds, from none through text, image and equation to numbers.
 */
namespace MILATOR.Wordwall.Core.ContentDatas
{
	public enum EntryModeEnum
	{
		None,
		EquationOrText,
		EquationOrTextAndImage,
		TextAndImage,
		Image,
		Text,
		SimpleText,
		Equation,
		Integer,
		Float,
	}
}
