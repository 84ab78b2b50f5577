/*
 * Render flags: whether items are double sided and whether the other side is unique.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Render
{
	public interface IRenderSettings
	{
		bool IsDoubleSided { get; }
		bool IsOtherSideUnique { get; }
	}
}
