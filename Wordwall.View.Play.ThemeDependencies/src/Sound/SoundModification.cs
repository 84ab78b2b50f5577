using MILATOR.Wordwall.Core.Sound;

namespace MILATOR.Wordwall.View.Play.Sound
{
    /// <summary>
    /// A theme's volume and delay for one sound, declared in the theme's {Name}SoundModifications
    /// resource.
    /// </summary>
    public class SoundModification
    {
        public SoundModification()
        {
            Volume = 1.0f;
        }

        public SoundEnum Id { get; set; }

        /// <summary>
        /// Factor on the master volume, from 0 to 1.
        /// </summary>
        public float Volume { get; set; }

        /// <summary>
        /// Delay before the sound plays, in milliseconds.
        /// </summary>
        public int Delay { get; set; }
    }
}
