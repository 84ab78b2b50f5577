/*
 * Holds one sound as one or more decoded audio buffers and submits them to XAudio2 source voices
 * supplied by the caller. The constructor decodes every resource stream up front, so Play only
 * queues an existing buffer. When several streams are given, successive Play calls rotate through
 * them as variants.
 */
using System;
using System.Windows.Resources;
using SharpDX.Multimedia;
using SharpDX.XAudio2;

namespace MILATOR.Wordwall.Application.Sound
{
    public class SoundEffect
    {
        private const int maxConcurrency = 10;

        public static XAudio2 Device { get; set; }

        /// <summary>
        /// One entry per resource stream, each keeping the format and packet info that must
        /// accompany its buffer when submitted.
        /// </summary>
        private SoundBufferInfo[] streams;
        /// <summary>
        /// Index of the next variant to play; it wraps to 0 after the last, so three streams play
        /// 0, 1, 2, 0, and so on.
        /// </summary>
        private int streamTicker;

        public SoundEffect(StreamResourceInfo[] streamResourceInfos)
        {
            streams = new SoundBufferInfo[streamResourceInfos.Length];
            for (int i = 0; i < streamResourceInfos.Length; i++)
            {
                SoundStream stream = new SoundStream(streamResourceInfos[i].Stream);
                streams[i] = new SoundBufferInfo();
                streams[i].waveFormat = stream.Format;
                streams[i].decodedPacketsInfo = stream.DecodedPacketsInfo;
                // EndOfStream tells the voice that no more data follows this buffer, so each
                // submission plays the sound once as a complete unit.
                streams[i].buffer = new AudioBuffer()
                {
                    Stream = stream.ToDataStream(),
                    AudioBytes = (int)stream.Length,
                    Flags = BufferFlags.EndOfStream,
                };
                stream.Close();
            }
            this.Volume = 1.0f;
        }
        /// <summary>
        /// Volume (from 0 to 1)
        /// </summary>
        public float Volume { get; set; }

        /// <summary>
        /// Delay (in milliseconds)
        /// </summary>
        public int Delay { get; set; }

        /// <summary>
        /// Taken from the first stream, so every stream is expected to share it, and at least one
        /// stream must exist.
        /// </summary>
        public WaveFormat Format { get { return streams[0].waveFormat; } }

        public void Dispose()
        {
            for (int i = 0; i < streams.Length; i++)
            {
                if (streams[i].buffer != null)
                {
                    streams[i].buffer.Stream.Dispose();
                    streams[i].buffer = null;
                }
            }
        }

        public void Play(SourceVoice voice)
        {
            // Any exception from submission is swallowed, so a failed play is silent.
            try
            {
                SoundBufferInfo bufferInfo = streams[streamTicker];
                streamTicker++;
                if (streamTicker == streams.Length)
                {
                    streamTicker = 0;
                }
                voice.SubmitSourceBuffer(bufferInfo.buffer, bufferInfo.decodedPacketsInfo);
            }
            catch (Exception)
            {
            }
        }
    }
}
