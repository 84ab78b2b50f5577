/*
 * Crossword labels: across and down headings and their clues.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas.Label
{
	public enum CrosswordLabelEnum
	{
		AcrossHeading,
		AcrossClue,
		DownHeading,
		DownClue,
	}
}
