/*
 * Loads a theme's sounds into SoundEffect objects and plays them through shared XAudio2 voice
 * pools, behind a single static instance. CreateSoundManager must run first: it creates the device
 * on demand, loads up to 30 sound types from the theme's resource assembly, falls back to the
 * default theme when none are found, and applies per-sound volume and delay settings. Play turns
 * volume and balance into left and right gains, then plays immediately or after the sound's delay.
 * Mono and stereo sounds use separate pools of 12 voices, which are created lazily and reused, and
 * each voice's output matrix is cached to skip redundant updates.
 */
using System;
using System.Collections.Generic;
using System.Windows.Resources;
using Microsoft.Win32;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Services;
using MILATOR.Wordwall.View.Edit.Popup;
using MILATOR.Wordwall.View.Play;
using MILATOR.Wordwall.View.Play.Animation;
using MILATOR.Wordwall.View.Play.Sound;
using MILATOR.Wordwall.View.Play.Themes;
using MILATOR.Wordwall.View.Toolbox;
using MILATOR.Wordwall.View.Toolbox.Threading;
using SharpDX;
using SharpDX.Multimedia;
using SharpDX.XAudio2;
using System.Windows;

namespace MILATOR.Wordwall.Application.Sound
{
    public class SoundManager : ISoundManager
    {
        /// <summary>
        /// Size of the soundEffects table; SoundEnum values are used directly as indexes, so every
        /// value played must be below this.
        /// </summary>
        private const int soundTypeCount = 30;
        /// <summary>
        /// Voices per pool; when all are busy, a new sound is dropped rather than queued.
        /// </summary>
        private const int maxConcurrentSounds = 12;
        /// <summary>
        /// Base gain applied to every loaded sound, before any per-sound modification.
        /// </summary>
        private const float masterVolume = 0.1f;

        private static SoundManager instance;

        private XAudio2 device;
        private MasteringVoice masteringVoice;
        private SoundEffect[] soundEffects;

        /// <summary>
        /// Mono and stereo pools are kept apart because each voice is created with the format of
        /// the sound that first filled its pool.
        /// </summary>
        private List<SourceVoice> monoVoices;
        /// <summary>
        /// Gains last written to each voice's output matrix, kept at the same index as that voice
        /// in its pool.
        /// </summary>
        private List<float[]> monoVolumes;
        private List<float[]> stereoVolumes;
        private List<SourceVoice> stereoVoices;

        /// <summary>
        /// Specifies whether the user has already been told that sound could not be started.
        /// </summary>
        private static bool isErrorMessageShown = false;

        /// <summary>
        /// Limits error reporting from playback to the first failure of this instance.
        /// </summary>
        private bool HasReportedPlaySoundError = false;

        /// <summary>
        /// Volumes of the last immediate Play. A delayed Play keeps its own sound and volumes in
        /// its callback.
        /// </summary>
        float playLeftVolume;
        float playRightVolume;

        /// <summary>
        /// True only after a device exists and a theme's sounds are loaded; Play does nothing until
        /// then.
        /// </summary>
        private bool IsInitialized
        {
            get
            {
                return device != null && soundEffects != null;
            }
        }

        static SoundManager()
        {
            instance = new SoundManager();
        }

        public static ISoundManager GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// Creates the device and mastering voice. On failure both are left null, so IsInitialized
        /// stays false and sound is off, and the warning appears at most once per process because
        /// the flag is static.
        /// </summary>
        private void Initialize()
        {
            try
            {
                device = new XAudio2();
                masteringVoice = new MasteringVoice(device);
                SoundAnimation.SoundManager = instance;
            }
            catch (Exception)
            {
                device = null;
                masteringVoice = null;
                SoundAnimation.SoundManager = null;

                if (!isErrorMessageShown)
                {
                    isErrorMessageShown = true;
                    WordwallApp.ShowMessage(Resources.MessageSoundErrorHeading, Resources.MessageSoundErrorBody, MessageEnum.Warning, false, false, "xaudio2");
                }
            }
        }

        /// <summary>
        /// Destroys every pooled voice and drops both pools, so the next mono or stereo play builds
        /// a fresh pool.
        /// </summary>
        public void Stop()
        {
            if (monoVoices != null)
            {
                foreach (SourceVoice v in monoVoices)
                {
                    v.DestroyVoice();
                }
            }

            if (stereoVoices != null)
            {
                foreach (SourceVoice v in stereoVoices)
                {
                    v.DestroyVoice();
                }
            }

            monoVoices = null;
            stereoVoices = null;
        }

        /// <summary>
        /// Plays the specified effect.
        /// </summary>
        /// <param name="sound">The sound to play</param>
        /// <param name="leftVolume">The volume to play in the left channel</param>
        /// <param name="rightVolume">The volume to play in the right channel</param>
        private void Play(SoundEffect sound, float leftVolume, float rightVolume)
        {
            try
            {
                // Per-sound volume scales both channels; for example, gains of 0.5 each with a
                // sound volume of 0.1 become 0.05 each.
                leftVolume *= sound.Volume;
                rightVolume *= sound.Volume;

                // The sound's channel count picks the pool, since a voice's output matrix must
                // match its source channel count.
                if (sound.Format.Channels == 1)
                {
                    PlayMono(sound, leftVolume, rightVolume);
                }
                else
                {
                    PlayStereo(sound, leftVolume, rightVolume);
                }
            }
            catch (Exception ex)
            {
                if (!HasReportedPlaySoundError)
                {
                    ServiceManager.RequestReportError(ex.ToString());
                    HasReportedPlaySoundError = true;
                }
                return;
            }
        }

        private void PlayMono(SoundEffect sound, float leftVolume, float rightVolume)
        {
            // The pool is built on first use with this sound's format. Its voices are started
            // right away and keep running, so playing only needs a buffer submission.
            if (monoVoices == null)
            {
                monoVoices = new List<SourceVoice>();
                monoVolumes = new List<float[]>();
                for (int i = 0; i < maxConcurrentSounds; i++)
                {
                    SourceVoice v = new SourceVoice(device, sound.Format);
                    monoVoices.Add(v);
                    monoVolumes.Add(new float[2]);
                    v.Start();
                }
            }

            SourceVoice voice = null;
            int voiceIndex = -1;
            for (int i = 0; i < maxConcurrentSounds; i++)
            {
                voice = monoVoices[i];
                // A voice with no queued buffers has finished its last sound; the first such voice
                // is taken.
                if (voice.State.BuffersQueued == 0)
                {
                    voiceIndex = i;
                    break;
                }
            }

            // All 12 voices are busy, so the sound is skipped.
            if (voiceIndex == -1)
            {
                return;
            }

            float[] currentMonoVolumes = monoVolumes[voiceIndex];
            // The matrix maps one source channel to two outputs as [left, right]. It is only
            // rewritten when the gains differ from those cached for this voice.
            if (leftVolume != currentMonoVolumes[0] || rightVolume != currentMonoVolumes[1])
            {
                currentMonoVolumes[0] = leftVolume;
                currentMonoVolumes[1] = rightVolume;
                voice.SetOutputMatrix(1, 2, currentMonoVolumes);
            }

            sound.Play(voice);
        }

        private void PlayStereo(SoundEffect sound, float leftVolume, float rightVolume)
        {
            if (stereoVoices == null)
            {
                stereoVoices = new List<SourceVoice>();
                stereoVolumes = new List<float[]>();
                for (int i = 0; i < maxConcurrentSounds; i++)
                {
                    SourceVoice v = new SourceVoice(device, sound.Format);
                    stereoVoices.Add(v);
                    stereoVolumes.Add(new float[4]);
                    v.Start();
                }
            }

            SourceVoice voice = null;
            int voiceIndex = -1;
            for (int i = 0; i < maxConcurrentSounds; i++)
            {
                voice = stereoVoices[i];
                if (voice.State.BuffersQueued == 0)
                {
                    voiceIndex = i;
                    break;
                }
            }

            if (voiceIndex == -1)
            {
                return;
            }

            float[] currentStereoVolumes = stereoVolumes[voiceIndex];
            // In XAudio2's 2x2 matrix, entries 0 and 3 route left to left and right to right,
            // while 1 and 2 are cross feeds kept at zero. That is why only entries 0 and 3 need
            // comparing.
            if (leftVolume != currentStereoVolumes[0] || rightVolume != currentStereoVolumes[3])
            {
                currentStereoVolumes[0] = leftVolume;
                currentStereoVolumes[1] = 0;
                currentStereoVolumes[2] = 0;
                currentStereoVolumes[3] = rightVolume;
                voice.SetOutputMatrix(2, 2, currentStereoVolumes);
            }

            sound.Play(voice);
        }

        /// <summary>
        /// Only mono voices are disposed here. The sounds and voices are disposed before the device.
        /// </summary>
        public static void Dispose()
        {
            instance.DisposeSounds();
            instance.DisposeVoices();

            // The null checks cover a failed Initialize, where neither object exists.
            if (instance.masteringVoice != null)
            {
                instance.masteringVoice.Dispose();
            }

            if (instance.device != null)
            {
                instance.device.Dispose();
            }
        }

        private void DisposeVoices()
        {
            if (monoVoices != null)
            {
                foreach (SourceVoice v in monoVoices)
                {
                    if (v != null)
                    {
                        v.Dispose();
                    }
                }
                monoVoices = null;
            }
        }

        private void DisposeSounds()
        {
            if (soundEffects != null)
            {
                foreach (SoundEffect v in soundEffects)
                {
                    if (v != null)
                    {
                        v.Dispose();
                    }
                }
                soundEffects = null;
            }
        }

        /// <summary>
        /// Frees the loaded buffers, which also makes IsInitialized false until CreateSoundManager
        /// loads sounds again.
        /// </summary>
        public static void ClearSounds()
        {
            instance.DisposeSounds();
        }

        /// <summary>
        /// Balance runs from 0 (all left) to 1 (all right); with volume 0.8 and balance 0.25, left
        /// gets 0.6 and right 0.2. Sound types with no loaded resource are ignored.
        /// </summary>
        public void Play(SoundEnum id, float volume = 1, float balance = 0.5f)
        {
            if (!IsInitialized)
            {
                return;
            }

            SoundEffect sound = soundEffects[(int)id];
            if (sound != null)
            {
                if (sound.Delay == 0)
                {
                    // calculate the left/right 
                    playLeftVolume = volume * (1f - balance);
                    playRightVolume = volume * balance;

                    Play(sound, playLeftVolume, playRightVolume);
                }
                else
                {
                    float leftVolume = volume * (1f - balance);
                    float rightVolume = volume * balance;

                    // A non-zero Delay hands playback to a ThreadManager given that delay. The
                    // gains are captured in locals, so a later immediate Play, which overwrites
                    // the fields, cannot change them.
                    ThreadManager thread = new ThreadManager(ThreadEnum.SingleWorker, sound.Delay);
                    thread.Execute = (sender, e) =>
                    {
                        this.Play(sound, leftVolume, rightVolume);
                    };
                    thread.Start();
                }
            }
        }

        /// <summary>
        /// Resolves a sound type to its resource streams: first a single file named after the theme
        /// and type, and if that fails, numbered variants from 1 to 9, read in order until one
        /// fails. Returns null when nothing loads.
        /// </summary>
        private static StreamResourceInfo[] GetStream(Theme theme, SoundEnum type)
        {
            Uri uriPack = new Uri(@"pack://application:,,,/Themes." + theme.InternalName + @";component/Sounds/" + theme.InternalName + type.ToString() + ".xwma");
            try
            {
                StreamResourceInfo sri = System.Windows.Application.GetResourceStream(uriPack);
                return new StreamResourceInfo[] { sri };
            }
            catch (Exception)
            {
                // We couldn't get the stream. But maybe we can get more than one

                // Try a bunch of streams and see (don't increase beyond the max concurrency -- not useful)
                List<StreamResourceInfo> streams = new List<StreamResourceInfo>();
                try
                {
                    for (int numToGet = 1; numToGet < 10; numToGet++)
                    {
                        // Get the next stream
                        uriPack = new Uri(@"pack://application:,,,/Themes." + theme.InternalName + @";component/Sounds/" + theme.InternalName + type.ToString() + numToGet.ToString() + ".xwma");
                        // A failure here jumps to the outer catch, which keeps what was already
                        // read; with variants 1, 2 and 4 present, 1 and 2 are returned.
                        StreamResourceInfo sri = System.Windows.Application.GetResourceStream(uriPack);
                        streams.Add(sri);
                    }

                    // If that went well, return those. 
                    if (streams.Count == 0)
                    {
                        return null;
                    }
                    return streams.ToArray();
                }
                catch (Exception)
                {
                    // Oops, we couldn't get any more. But we might have got some, so return what we have
                    if (streams.Count == 0)
                    {
                        return null;
                    }
                    return streams.ToArray();
                }
            }
        }

        /// <summary>
        /// Loads sounds for a theme into the shared instance, replacing any previous set, and
        /// returns that instance. Throws InvalidOperationException when even the default theme
        /// yields no sound.
        /// </summary>
        public static ISoundManager CreateSoundManager(Theme theme)
        {
            // Old buffers are freed before the table is replaced.
            instance.DisposeSounds();

            // The device is created only once, but a failed creation is retried on each call.
            if (instance.device == null)
            {
                instance.Initialize();
            }

            instance.soundEffects = new SoundEffect[soundTypeCount];

            bool found = false;

            // Do this for the selected theme, and then for the default theme if we didn't find the demanded theme.
            SoundModificationCollection modifications = (SoundModificationCollection)WordwallApp.TheApplication.TryFindResource(theme.InternalName + "SoundModifications");
            if (modifications == null)
            {
                modifications = (SoundModificationCollection)WordwallApp.TheApplication.FindResource(WordwallApp.DefaultTheme.InternalName + "SoundModifications");
            }
            // Runs once if the requested theme has any sound; otherwise a second pass loads the
            // default theme. Types missing from a theme stay null and are skipped by Play.
            do
            {
                for (int i = 0; i < soundTypeCount; i++)
                {
                    SoundEnum thisEnum = (SoundEnum)i;

                    Uri uriPack = new Uri(@"pack://application:,,,/Themes." + theme.InternalName + @";component/Sounds/" + theme.InternalName + thisEnum.ToString() + ".xwma");
                    StreamResourceInfo[] streams = GetStream(theme, thisEnum);

                    if (streams != null)
                    {
                        instance.soundEffects[i] = new SoundEffect(streams);
                        instance.soundEffects[i].Volume = masterVolume;
                        if (modifications != null)
                        {
                            foreach (SoundModification mod in modifications)
                            {
                                if (mod.Id == thisEnum)
                                {
                                    // A matching modification scales the base gain, so a
                                    // modification volume of 0.5 gives 0.05; if several match, the
                                    // last one wins.
                                    instance.soundEffects[i].Volume = masterVolume * mod.Volume;
                                    instance.soundEffects[i].Delay = mod.Delay;
                                }
                            }
                        }

                        found = true;
                    }
                    else
                    {
                        instance.soundEffects[i] = null;
                    }
                }

                // Throws only after the default theme has been tried, which also covers a
                // requested theme that is the default.
                if (theme == WordwallApp.DefaultTheme && !found)
                {
                    // We have really found nothing useful :o(
                    throw new InvalidOperationException();
                }
                theme = WordwallApp.DefaultTheme;

                // Try again with the selected theme if we need to
            } while (!found);

            return instance;
        }
    }
}
