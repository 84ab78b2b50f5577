/*
 * Animation mode, Instant as 0 or Animated as 1, passed to many view events.
 */
namespace MILATOR.Wordwall.Core.View
{
    public enum AnimationEnum
    {
        Instant,
        Animated,
    }
}
