/*
 * Object with a category index and a flag for category objects.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas.Graph
{
	internal interface ICategorisableObjectData
	{
		int CategoryIndex { get; }
		bool IsCategoryObject { get; }
	}
}
