/*
 * Selection changes: previous, next, restart, end, or select.
 */
namespace MILATOR.Wordwall.Core.Games
{
	public enum SelectEnum
	{
		Previous,
		Next,
		Restart,
		End,
		Select,
	}
}
