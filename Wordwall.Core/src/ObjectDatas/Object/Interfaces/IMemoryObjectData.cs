/*
 * Object data with ToMemory and HasMemoryChanged calls for a remembered state.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces
{
	public interface IMemoryObjectData
	{
		void ToMemory();
		bool HasMemoryChanged();
	}
}
