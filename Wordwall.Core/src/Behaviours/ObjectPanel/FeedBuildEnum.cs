/*
 * Feed layout: continuous, continuous with a title, or a page per category.
 */
namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
	internal enum FeedBuildEnum
	{
		Continuous,
		ContinuousWithTitle,
		PagePerCategory,
	}
}
