/*
 * Answer display: places and chip areas, places only, or no answers.
 */
namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
	internal enum AnswerDisplayEnum
	{
		DisplayAnswerPlacesAndChipAreas,
		DisplayAnswerPlaces,
		DontIncludeAnswers,
	}
}
