using System.Windows.Media.Animation;
using MILATOR.Wordwall.Core.Sound;

namespace MILATOR.Wordwall.View.Play.Animation
{
    /// <summary>
    /// A storyboard element of a theme; holds the sound manager that themes play their sounds
    /// through, or null without a sound device.
    /// </summary>
    public class SoundAnimation : ParallelTimeline
    {
        public static ISoundManager SoundManager { get; set; }
    }
}
