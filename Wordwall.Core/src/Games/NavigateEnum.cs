/*
 * Player navigation directions, plus zoom and action inputs.
 */
namespace MILATOR.Wordwall.Core.Games
{
	public enum NavigateEnum
	{
		Up,
		Down,
		Left,
		Right,
		Zoom,
		Action
	}
}
