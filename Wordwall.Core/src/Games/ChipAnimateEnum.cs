/*
 * Chip animations: big reward, small reward, or penalty.
 */
namespace MILATOR.Wordwall.Core.Games
{
	public enum ChipAnimateEnum
	{
		BigReward,
		SmallReward,
		Penalty,
	}
}
