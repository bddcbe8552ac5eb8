// Stand-in for UnityEngine.AudioSource and AudioRolloffMode: sound is not output. The source keeps its
// settings and a play state: after Play it plays until Stop, or, when not looping, until its clip's length
// has passed in game time (pitch speeds it up); time and timeSamples give the play position.
using UnityEngine.Audio;

namespace UnityEngine
{
	public enum AudioRolloffMode
	{
		Logarithmic = 0,
		Linear = 1,
		Custom = 2
	}

	public class AudioSource : Behaviour
	{
		AudioClip m_Clip;
		bool m_Playing;
		bool m_Paused;
		float m_StartTime;     // Time.time when the position was m_StartPosition
		float m_StartPosition; // seconds into the clip
		float m_PausedPosition;
		float m_OneShotEnd = float.NegativeInfinity;

		public AudioSource()
		{
			volume = 1f;
			pitch = 1f;
			playOnAwake = true;
			priority = 128;
			dopplerLevel = 1f;
			minDistance = 1f;
			maxDistance = 500f;
			rolloffMode = AudioRolloffMode.Logarithmic;
			reverbZoneMix = 1f;
		}

		public AudioClip clip
		{
			get { return m_Clip; }
			set
			{
				if (!ReferenceEquals(m_Clip, value))
				{
					m_Playing = false;
					m_Paused = false;
					m_StartPosition = 0f;
					m_PausedPosition = 0f;
				}
				m_Clip = value;
			}
		}

		public float volume { get; set; }
		public float pitch { get; set; }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; }
		public int priority { get; set; }
		public float panStereo { get; set; }
		public float spatialBlend { get; set; }
		public float spread { get; set; }
		public float dopplerLevel { get; set; }
		public float minDistance { get; set; }
		public float maxDistance { get; set; }
		public float reverbZoneMix { get; set; }
		public bool bypassEffects { get; set; }
		public bool bypassListenerEffects { get; set; }
		public bool bypassReverbZones { get; set; }
		public bool ignoreListenerVolume { get; set; }
		public bool ignoreListenerPause { get; set; }
		public AudioRolloffMode rolloffMode { get; set; }
		public AudioMixerGroup outputAudioMixerGroup { get; set; }

		float Rate { get { return pitch > 0f ? pitch : 0f; } }
		float ClipLength { get { return m_Clip != null ? m_Clip.length : 0f; } }

		// Seconds into the clip now, or -1 once a non-looping play has run past the end.
		float Position()
		{
			if (!m_Playing)
				return m_PausedPosition;
			if (m_Paused)
				return m_PausedPosition;
			float elapsed = Time.time - m_StartTime;
			if (elapsed < 0f)
				elapsed = 0f;
			float pos = m_StartPosition + elapsed * Rate;
			float len = ClipLength;
			if (loop)
			{
				if (len > 0f)
					pos %= len;
				else
					pos = 0f;
				return pos;
			}
			if (pos >= len)
				return -1f;
			return pos;
		}

		void Settle()
		{
			if (m_Playing && !m_Paused && !loop && Position() < 0f)
			{
				m_Playing = false;
				m_StartPosition = 0f;
				m_PausedPosition = 0f;
			}
		}

		public bool isPlaying
		{
			get
			{
				Settle();
				if (m_Playing && !m_Paused)
					return true;
				return Time.time < m_OneShotEnd;
			}
		}

		public float time
		{
			get
			{
				Settle();
				float p = Position();
				return p < 0f ? 0f : p;
			}
			set
			{
				float len = ClipLength;
				float pos = value < 0f ? 0f : (len > 0f && value > len ? len : value);
				m_PausedPosition = pos;
				m_StartPosition = pos;
				m_StartTime = Time.time;
			}
		}

		public int timeSamples
		{
			get { return m_Clip != null ? (int)(time * m_Clip.frequency) : 0; }
			set
			{
				if (m_Clip != null && m_Clip.frequency > 0)
					time = value / (float)m_Clip.frequency;
			}
		}

		public void Play()
		{
			if (m_Clip == null)
				return;
			m_Playing = true;
			m_Paused = false;
			m_StartPosition = 0f;
			m_PausedPosition = 0f;
			m_StartTime = Time.time;
		}

		/// <summary>
		/// The delay is ignored and play starts at once; in Unity it is a delay in samples at 44.1
		/// kHz.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void PlayDelayed(float delay) { Play(); m_StartTime = Time.time + delay; }
		/// <summary>
		/// The scheduled time is ignored and play starts at once, unlike Unity, which starts the
		/// clip at that time.
		/// </summary>
		public void PlayScheduled(double time) { Play(); }

		public void Stop()
		{
			m_Playing = false;
			m_Paused = false;
			m_StartPosition = 0f;
			m_PausedPosition = 0f;
			m_OneShotEnd = float.NegativeInfinity;
		}

		public void Pause()
		{
			Settle();
			if (!m_Playing || m_Paused)
				return;
			m_PausedPosition = Position();
			m_Paused = true;
		}

		public void UnPause()
		{
			if (!m_Playing || !m_Paused)
				return;
			m_Paused = false;
			m_StartPosition = m_PausedPosition;
			m_StartTime = Time.time;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null)
				return;
			float rate = Rate > 0f ? Rate : 1f;
			float end = Time.time + clip.length / rate;
			if (end > m_OneShotEnd)
				m_OneShotEnd = end;
		}

		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

		/// <summary>
		/// Nothing is created here, unlike Unity, which makes a temporary game object with an
		/// AudioSource that plays the clip and is then destroyed.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }

		public void GetOutputData(float[] samples, int channel)
		{
			if (samples != null)
				System.Array.Clear(samples, 0, samples.Length);
		}

		public void GetSpectrumData(float[] samples, int channel, FFTWindow window)
		{
			if (samples != null)
				System.Array.Clear(samples, 0, samples.Length);
		}
	}

	public enum FFTWindow
	{
		Rectangular = 0,
		Triangle = 1,
		Hamming = 2,
		Hanning = 3,
		Blackman = 4,
		BlackmanHarris = 5
	}
}
