using System;
using System.IO;
using System.Media;

namespace ObtaNex
{
	/// <summary>
	/// Sound held in a WAV stream
	/// </summary>
	public class Sound
	{
		private SoundPlayer m_player;

		public Sound(Stream wav)
		{
			m_player = new SoundPlayer(wav);
		}

		/// <summary>Plays the sound without waiting for it to end</summary>
		public void Play()
		{
			m_player.Play();
		}
	}
}
