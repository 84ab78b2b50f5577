/*
 * Access mode: automatic, offline or online.
 */
namespace MILATOR.Wordwall.Core.Games
{
	public enum AccessEnum
	{
		Auto,
		Offline,
		Online,
	}
}
