/*
 * Holds a SharpDX XAudio2 audio buffer together with its wave format and decoded packet
 * information.
 */
using SharpDX.Multimedia;
using SharpDX.XAudio2;

namespace MILATOR.Wordwall.Application.Sound
{
	public class SoundBufferInfo
	{
		public AudioBuffer buffer { get; set; }

		public WaveFormat waveFormat { get; set; }

		public uint[] decodedPacketsInfo { get; set; }
	}
}
