/*
 * Content that exposes its single items as an observable list.
 */
using MILATOR.Wordwall.Toolbox.Collections;

namespace MILATOR.Wordwall.Core.ContentDatas.Interfaces
{
	public interface ISingleData
	{
		ObservableList<Item> SingleItems { get; }
	}
}
