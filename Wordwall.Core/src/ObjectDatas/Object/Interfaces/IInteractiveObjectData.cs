/*
 * Object data that reports whether it is interactive.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces
{
	public interface IInteractiveObjectData
	{
		bool IsInteractive { get; }
	}
}
