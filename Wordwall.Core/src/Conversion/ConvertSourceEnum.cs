/*
 * Conversion source: content, log, or an automatic choice.
 */
namespace MILATOR.Wordwall.Core.Conversion
{
	public enum ConvertSourceEnum
	{
		Content,
		Log,
		Auto,
	}
}
