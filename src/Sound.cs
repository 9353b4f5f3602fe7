using System;
using System.Collections.Concurrent;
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

		/// <summary>Sounds waiting for the player thread; one that does not fit is not played</summary>
		private static BlockingCollection<SoundPlayer> m_queue = new BlockingCollection<SoundPlayer>(8);

		/// <summary>One background thread plays the sounds one after another, so that a sound device that
		/// does not answer holds up neither the forms nor the thread pool</summary>
		static Sound()
		{
			Thread player = new Thread(delegate()
			{
				foreach (SoundPlayer queued in m_queue.GetConsumingEnumerable())
					queued.PlaySync();
			});
			player.IsBackground = true;
			player.Start();
		}

		public Sound(Stream wav)
		{
			m_player = new SoundPlayer(wav);
		}

		/// <summary>Plays the sound without waiting for it to end</summary>
		public void Play()
		{
			m_queue.TryAdd(m_player);
		}
	}
}
