// Stand-in for SharpDX.XAudio2 (the XAudio2 sound engine is a device, and the SharpDX.XAudio2 package is not served):
// the engine, its voices and buffers with the members Wordwall's SoundManager calls. Nothing is sent to a sound card:
// a submitted buffer counts as queued until its playing time (from the wave format) has passed, then it is done.
using System;
using System.Collections.Generic;
using SharpDX;
using SharpDX.Multimedia;

namespace SharpDX.XAudio2
{
    /// <summary>
    /// Flags of an <see cref="AudioBuffer"/>.
    /// </summary>
    [Flags]
    public enum BufferFlags
    {
        EndOfStream = 64
    }

    /// <summary>
    /// A block of audio data submitted to a source voice.
    /// </summary>
    public class AudioBuffer
    {
        public DataStream Stream { get; set; }

        public int AudioBytes { get; set; }

        public BufferFlags Flags { get; set; }
    }

    /// <summary>
    /// The state of a source voice.
    /// </summary>
    public struct VoiceState
    {
        public int BuffersQueued;
    }

    /// <summary>
    /// The audio engine. This stand-in opens no device.
    /// </summary>
    public class XAudio2 : IDisposable
    {
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Base of all voices.
    /// </summary>
    public abstract class Voice : IDisposable
    {
        protected bool isDestroyed;

        protected Voice(XAudio2 device)
        {
            if (device == null)
                throw new ArgumentNullException("device");
        }

        /// <summary>
        /// Sets the volume levels from the voice's channels to the destination's channels.
        /// </summary>
        public void SetOutputMatrix(int sourceChannels, int destinationChannels, float[] levelMatrix)
        {
            if (levelMatrix == null || levelMatrix.Length < sourceChannels * destinationChannels)
                throw new ArgumentException("levelMatrix");
        }

        public void DestroyVoice()
        {
            isDestroyed = true;
        }

        public void Dispose()
        {
            DestroyVoice();
        }
    }

    /// <summary>
    /// The voice that all other voices are mixed into.
    /// </summary>
    public class MasteringVoice : Voice
    {
        public MasteringVoice(XAudio2 device) : base(device)
        {
        }
    }

    /// <summary>
    /// A voice that plays submitted buffers of one wave format.
    /// </summary>
    public class SourceVoice : Voice
    {
        private readonly WaveFormat format;
        private readonly Queue<DateTime> queuedEnds = new Queue<DateTime>();
        private DateTime lastEnd;
        private bool isStarted;

        public SourceVoice(XAudio2 device, WaveFormat sourceFormat) : base(device)
        {
            if (sourceFormat == null)
                throw new ArgumentNullException("sourceFormat");
            format = sourceFormat;
        }

        public void Start()
        {
            isStarted = true;
        }

        /// <summary>
        /// Queues a buffer; it stays queued for as long as it would take to play.
        /// </summary>
        public void SubmitSourceBuffer(AudioBuffer buffer, uint[] decodedXMWAPacketInfo)
        {
            if (isDestroyed)
                throw new ObjectDisposedException("SourceVoice");
            if (buffer == null)
                throw new ArgumentNullException("buffer");

            double seconds = format.AverageBytesPerSecond > 0 ? (double)buffer.AudioBytes / format.AverageBytesPerSecond : 0;
            lock (queuedEnds)
            {
                // A buffer starts playing when the one before it has ended.
                DateTime start = queuedEnds.Count > 0 && lastEnd > DateTime.UtcNow ? lastEnd : DateTime.UtcNow;
                lastEnd = start.AddSeconds(seconds);
                queuedEnds.Enqueue(lastEnd);
            }
        }

        public VoiceState State
        {
            get
            {
                lock (queuedEnds)
                {
                    // Buffers play only once the voice is started.
                    if (isStarted)
                    {
                        while (queuedEnds.Count > 0 && queuedEnds.Peek() <= DateTime.UtcNow)
                            queuedEnds.Dequeue();
                    }
                    return new VoiceState { BuffersQueued = queuedEnds.Count };
                }
            }
        }
    }
}
