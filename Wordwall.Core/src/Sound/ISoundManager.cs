/*
 * Plays a sound by id at a given volume and balance, or stops playback.
 */
namespace MILATOR.Wordwall.Core.Sound
{
    public interface ISoundManager
    {
        void Play(SoundEnum id, float volume, float balance);
        void Stop();
    }
}
