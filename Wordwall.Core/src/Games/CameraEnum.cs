/*
 * Camera effects: big shake, small shake, or bounce.
 */
namespace MILATOR.Wordwall.Core.Games
{
	public enum CameraEnum
	{
		BigShake,
		SmallShake,
		Bounce
	}
}
