/*
 * Seating game variants: position, lives, points or colour.
 */
namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
	internal enum SeatingGameTypeEnum
	{
		PositionGame,
		LivesGame,
		PointsGame,
		ColourGame,
	}
}
