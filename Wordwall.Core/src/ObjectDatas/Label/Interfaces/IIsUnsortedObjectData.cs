/*
 * Object data that reports whether it is unsorted.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas.Label.Interfaces
{
	public interface IIsUnsortedObjectData
	{
		bool IsUnsorted { get; }
	}
}
