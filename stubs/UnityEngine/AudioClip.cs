// Stand-in for UnityEngine.AudioClip: a sound asset with no audio; keeps its sample count, channels and
// frequency (a blank placeholder has none), from which length follows.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		float[] m_Data;

		public AudioClip()
		{
			frequency = 44100;
			channels = 1;
			samples = 0;
		}

		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }
		public bool loadInBackground { get; set; }
		public bool preloadAudioData { get; set; } = true;

		public float length
		{
			get { return frequency > 0 ? samples / (float)frequency : 0f; }
		}

		/// <summary>
		/// stream is ignored, whereas Unity makes such a clip streamed. The clip always gets a
		/// zeroed buffer of samples × channels floats, with negative lengths taken as 0 and
		/// channels below 1 as 1.
		/// </summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.samples = lengthSamples < 0 ? 0 : lengthSamples;
			clip.channels = channels < 1 ? 1 : channels;
			clip.frequency = frequency;
			clip.m_Data = new float[clip.samples * clip.channels];
			return clip;
		}

		public bool GetData(float[] data, int offsetSamples)
		{
			if (data == null)
				return false;
			for (int i = 0; i < data.Length; i++)
			{
				int src = offsetSamples * channels + i;
				data[i] = m_Data != null && src >= 0 && src < m_Data.Length ? m_Data[src] : 0f;
			}
			return true;
		}

		public bool SetData(float[] data, int offsetSamples)
		{
			if (data == null)
				return false;
			if (m_Data == null || m_Data.Length != samples * channels)
				m_Data = new float[samples * channels];
			for (int i = 0; i < data.Length; i++)
			{
				int dst = offsetSamples * channels + i;
				if (dst >= 0 && dst < m_Data.Length)
					m_Data[dst] = data[i];
			}
			return true;
		}

		public bool LoadAudioData() { return true; }
		public bool UnloadAudioData() { return true; }
	}
}
