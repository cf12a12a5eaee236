// Stand-in for Managed DirectX 1.1 (Microsoft.DirectX.AudioVideoPlayback): no sound is output.
// A track keeps its playing state and a position that advances with the time spent playing,
// up to the duration read from the MP3 file with NLayer.
using System;
using System.Diagnostics;
using System.IO;
using NLayer;

namespace Microsoft.DirectX.AudioVideoPlayback
{
	public class Audio
	{
		private readonly double duration;
		private readonly Stopwatch played = new Stopwatch();
		private double startPosition;

		public Audio(string fileName, bool autoRun)
		{
			if (!File.Exists(fileName))
				throw new FileNotFoundException("Audio file not found", fileName);
			using (MpegFile file = new MpegFile(fileName))
				duration = file.Duration.TotalSeconds;
			if (autoRun)
				Play();
		}

		public bool Playing
		{
			get { lock (played) return played.IsRunning; }
		}

		/// <summary>Length of the track in seconds.</summary>
		public double Duration
		{
			get { return duration; }
		}

		/// <summary>Seconds played; it stays at Duration once the end is reached.</summary>
		public double CurrentPosition
		{
			get
			{
				lock (played)
					return Math.Min(startPosition + played.Elapsed.TotalSeconds, duration);
			}
			set
			{
				lock (played)
				{
					startPosition = Math.Max(0, Math.Min(value, duration));
					if (played.IsRunning)
						played.Restart();
					else
						played.Reset();
				}
			}
		}

		public void Play()
		{
			lock (played)
				played.Start();
		}

		public void StopWhenReady()
		{
			lock (played)
			{
				startPosition = CurrentPosition;
				played.Reset();
			}
		}
	}
}
