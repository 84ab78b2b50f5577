/*
 * Codebreaker symbol set: letters, numbers or symbols.
 */
namespace MILATOR.Wordwall.Core.GameOptions
{
	public enum CodebreakerEnum
	{
		Letters,
		Numbers,
		Symbols,
	}
}
