using System;
using System.IO;
using System.Media;
using System.Threading;

namespace ObtaNex
{
	/// <summary>
	/// Sound held in a WAV stream
	/// </summary>
	public class Sound
	{
		private SoundPlayer m_player;

		/// <summary>Sounds play one after another: the audio device is opened by one sound at a time</summary>
		private static object m_device = new object();

		public Sound(Stream wav)
		{
			m_player = new SoundPlayer(wav);
		}

		/// <summary>Plays the sound without waiting for it to end</summary>
		public void Play()
		{
			ThreadPool.QueueUserWorkItem(delegate
			{
				lock (m_device)
				{
					m_player.PlaySync();
				}
			});
		}
	}
}
