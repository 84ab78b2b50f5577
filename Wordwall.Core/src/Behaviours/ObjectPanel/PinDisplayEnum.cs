/*
 * Whether the panel displays pins or leaves them out.
 */
namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
	internal enum PinDisplayEnum
	{
		DisplayPins,
		DontIncludePins,
	}
}
