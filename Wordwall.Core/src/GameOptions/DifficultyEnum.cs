/*
 * Three difficulty levels: easy, medium and hard.
 */
namespace MILATOR.Wordwall.Core.GameOptions
{
	public enum DifficultyEnum
	{
		Easy,
		Medium,
		Hard,
	}
}
