/*
 * Progress display priority: permanent or temporary high, low, or clear.
 */
namespace MILATOR.Wordwall.Core.Games
{
	public enum DisplayProgressEnum
	{
		HighPriorityPermanent,
		HighPriorityTemporary,
		LowPriority,
		Clear,
	}
}
