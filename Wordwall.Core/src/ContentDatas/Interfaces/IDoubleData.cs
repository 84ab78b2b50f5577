/*
 * Content that exposes its double items as an observable list.
 */
using MILATOR.Wordwall.Toolbox.Collections;

namespace MILATOR.Wordwall.Core.ContentDatas.Interfaces
{
	public interface IDoubleData
	{
		ObservableList<Item> DoubleItems { get; }
	}
}
