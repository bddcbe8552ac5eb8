// Stand-in for UnityEngine.Audio's AudioMixer, AudioMixerSnapshot and AudioMixerGroup: sound is not output.
// A mixer keeps its exposed float values, its snapshots by name and the snapshot last transitioned to.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		readonly Dictionary<string, AudioMixerSnapshot> m_Snapshots = new Dictionary<string, AudioMixerSnapshot>();
		readonly Dictionary<string, AudioMixerGroup> m_Groups = new Dictionary<string, AudioMixerGroup>();

		public AudioMixerGroup outputAudioMixerGroup { get; set; }
		public AudioMixerSnapshot currentSnapshot { get; internal set; }
		public float currentTransitionTime { get; internal set; }

		// Each name gives one snapshot of this mixer; the first asked for a name makes it.
		public AudioMixerSnapshot FindSnapshot(string name)
		{
			if (name == null)
				return null;
			AudioMixerSnapshot snapshot;
			if (!m_Snapshots.TryGetValue(name, out snapshot))
			{
				snapshot = new AudioMixerSnapshot();
				snapshot.name = name;
				snapshot.audioMixer = this;
				m_Snapshots[name] = snapshot;
			}
			return snapshot;
		}

		public AudioMixerGroup[] FindMatchingGroups(string subPath)
		{
			List<AudioMixerGroup> found = new List<AudioMixerGroup>();
			foreach (KeyValuePair<string, AudioMixerGroup> pair in m_Groups)
				if (subPath == null || pair.Key.Contains(subPath))
					found.Add(pair.Value);
			return found.ToArray();
		}

		public AudioMixerGroup AddGroup(string name)
		{
			AudioMixerGroup group;
			if (!m_Groups.TryGetValue(name, out group))
			{
				group = new AudioMixerGroup();
				group.name = name;
				group.audioMixer = this;
				m_Groups[name] = group;
			}
			return group;
		}

		/// <summary>
		/// Any non-null name is stored and gives true, whereas Unity returns false for a name that
		/// is not an exposed parameter of the mixer.
		/// </summary>
		public bool SetFloat(string name, float value)
		{
			if (name == null)
				return false;
			m_Floats[name] = value;
			return true;
		}

		public bool GetFloat(string name, out float value)
		{
			if (name != null && m_Floats.TryGetValue(name, out value))
				return true;
			value = 0f;
			return false;
		}

		public bool ClearFloat(string name)
		{
			return name != null && m_Floats.Remove(name);
		}

		/// <summary>
		/// Instead of blending the snapshots by weight as Unity does, this makes the one with the
		/// largest weight current; the first wins a tie, and a missing weight counts as 0.
		/// </summary>
		public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach)
		{
			AudioMixerSnapshot best = null;
			float bestWeight = float.NegativeInfinity;
			if (snapshots != null)
			{
				for (int i = 0; i < snapshots.Length; i++)
				{
					float w = weights != null && i < weights.Length ? weights[i] : 0f;
					if (snapshots[i] != null && w > bestWeight)
					{
						best = snapshots[i];
						bestWeight = w;
					}
				}
			}
			if (best != null)
			{
				currentSnapshot = best;
				currentTransitionTime = timeToReach;
			}
		}
	}

	public class AudioMixerSnapshot : Object
	{
		public AudioMixer audioMixer { get; internal set; }

		public void TransitionTo(float timeToReach)
		{
			if (audioMixer != null)
			{
				audioMixer.currentSnapshot = this;
				audioMixer.currentTransitionTime = timeToReach;
			}
		}
	}

	public class AudioMixerGroup : Object
	{
		public AudioMixer audioMixer { get; internal set; }
	}
}
