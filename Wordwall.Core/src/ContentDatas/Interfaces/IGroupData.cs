/*
 * Content that exposes its group items as an observable list.
 */
using MILATOR.Wordwall.Toolbox.Collections;

namespace MILATOR.Wordwall.Core.ContentDatas.Interfaces
{
	public interface IGroupData
	{
		ObservableList<Item> GroupItems { get; }
	}
}
