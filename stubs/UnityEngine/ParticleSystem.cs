// Stand-in for UnityEngine.ParticleSystem (the older flat members): nothing is drawn or simulated. The system
// keeps its settings and a play state measured in game time: it emits from Play until Stop (or, when not
// looping, until its duration has passed) and stays alive while particles would still live (startLifetime
// after the last emission). Play on awake starts it when it is enabled, as the engine does.
using System;

namespace UnityEngine
{
	public enum ParticleSystemSimulationSpace
	{
		Local = 0,
		World = 1,
		Custom = 2
	}

	public enum ParticleSystemStopBehavior
	{
		StopEmittingAndClear = 0,
		StopEmitting = 1
	}

	/// <summary>
	/// Unity's ParticleSystem derives from Component; this stub derives from MonoBehaviour, so the
	/// frame loop can call its OnEnable and OnDisable.
	/// </summary>
	public class ParticleSystem : MonoBehaviour
	{
		bool m_Emitting;         // between Play and Stop
		bool m_Paused;
		float m_PauseTime;
		float m_PlayTime = float.NegativeInfinity;
		float m_LoopEnd = float.PositiveInfinity;   // end of emission of a non-looping play
		float m_StopTime = float.NegativeInfinity;  // when Stop ended emission
		float m_EmitStart = float.NegativeInfinity; // continuous emission counts from here (Play / Clear)
		float m_EmissionOffTime = float.PositiveInfinity;
		float m_LastBurstTime = float.NegativeInfinity;
		int m_BurstCount;
		bool m_Loop = true;
		bool m_EnableEmission = true;

		public ParticleSystem()
		{
			duration = 5f;
			startLifetime = 5f;
			startSpeed = 5f;
			startSize = 1f;
			startColor = Color.white;
			emissionRate = 10f;
			playbackSpeed = 1f;
			maxParticles = 1000;
			playOnAwake = true;
		}

		public float duration { get; set; }
		public float startLifetime { get; set; }
		public float startSpeed { get; set; }
		public float startSize { get; set; }
		public Color startColor { get; set; }
		public float startRotation { get; set; }
		public Vector3 startRotation3D { get; set; }
		public float startDelay { get; set; }
		public float emissionRate { get; set; }
		public float playbackSpeed { get; set; }
		public int maxParticles { get; set; }
		public float gravityModifier { get; set; }
		public bool playOnAwake { get; set; }
		public uint randomSeed { get; set; }
		public ParticleSystemSimulationSpace simulationSpace { get; set; }

		static float Now { get { return Time.time; } }

		public bool loop
		{
			get { return m_Loop; }
			set
			{
				if (m_Loop && !value && m_Emitting)
				{
					// The cycle under way runs to its end.
					float d = duration > 0f ? duration : 0f;
					float elapsed = Math.Max(0f, Now - m_PlayTime);
					float cycles = d > 0f ? (float)Math.Ceiling(elapsed / d) : 0f;
					if (cycles < 1f)
						cycles = 1f;
					m_LoopEnd = m_PlayTime + cycles * d;
				}
				m_Loop = value;
			}
		}

		public bool enableEmission
		{
			get { return m_EnableEmission; }
			set
			{
				if (m_EnableEmission && !value)
					m_EmissionOffTime = Now;
				else if (!m_EnableEmission && value)
				{
					m_EmissionOffTime = float.PositiveInfinity;
					if (m_Emitting)
						m_EmitStart = Math.Max(m_EmitStart, Now);
				}
				m_EnableEmission = value;
			}
		}

		float EmissionEnd()
		{
			if (!m_Emitting)
				return m_StopTime;
			return m_Loop ? float.PositiveInfinity : m_LoopEnd;
		}

		float ParticlesDieTime()
		{
			float die = m_BurstCount > 0 ? m_LastBurstTime + startLifetime : float.NegativeInfinity;
			float continuousEnd = Math.Min(EmissionEnd(), m_EmissionOffTime);
			if (emissionRate > 0f && continuousEnd > m_EmitStart)
				die = Math.Max(die, continuousEnd + startLifetime);
			return die;
		}

		float Clock { get { return m_Paused ? m_PauseTime : Now; } }

		bool Running()
		{
			return m_Emitting && Clock < EmissionEnd();
		}

		// Alive while it will still emit, or while particles it emitted would still live.
		public bool IsAlive()
		{
			if (Running() && m_EnableEmission && emissionRate > 0f)
				return true;
			return Clock < ParticlesDieTime();
		}

		public bool IsAlive(bool withChildren)
		{
			if (IsAlive())
				return true;
			if (withChildren)
				foreach (ParticleSystem child in Children())
					if (child.IsAlive())
						return true;
			return false;
		}

		public bool isPlaying { get { return !m_Paused && (Running() || (m_Emitting && Clock < ParticlesDieTime())); } }
		public bool isPaused { get { return m_Paused; } }
		public bool isStopped { get { return !m_Paused && !IsAlive(); } }
		public bool isEmitting { get { return !m_Paused && m_EnableEmission && Running(); } }

		public float time
		{
			get
			{
				if (!m_Emitting)
					return 0f;
				float t = Math.Max(0f, Clock - m_PlayTime);
				if (m_Loop && duration > 0f)
					t %= duration;
				else if (t > duration)
					t = duration;
				return t;
			}
			set
			{
				m_PlayTime = Clock - value;
			}
		}

		public int particleCount
		{
			get
			{
				float now = Clock;
				int count = 0;
				if (m_BurstCount > 0 && now < m_LastBurstTime + startLifetime)
					count += m_BurstCount;
				// The count is estimated from emissionRate over the emitting time still within
				// startLifetime, plus the last burst, capped at maxParticles, rather than counted
				// from simulated particles as in Unity; e.g. rate 10 after 2 s of emission with
				// lifetime 5 gives 20.
				float continuousEnd = Math.Min(Math.Min(EmissionEnd(), m_EmissionOffTime), now);
				float from = Math.Max(m_EmitStart, now - startLifetime);
				if (emissionRate > 0f && continuousEnd > from)
					count += (int)((continuousEnd - from) * emissionRate);
				return Math.Min(count, maxParticles);
			}
		}

		ParticleSystem[] Children()
		{
			ParticleSystem[] all = GetComponentsInChildren<ParticleSystem>();
			if (all == null)
				return new ParticleSystem[0];
			return Array.FindAll(all, ps => !ReferenceEquals(ps, this));
		}

		public void Play() { Play(true); }

		public void Play(bool withChildren)
		{
			if (m_Paused)
			{
				float pausedFor = Now - m_PauseTime;
				m_Paused = false;
				Shift(pausedFor);
			}
			else if (!(m_Emitting && Now < EmissionEnd()))
			{
				float now = Now;
				m_Emitting = true;
				m_PlayTime = now;
				m_EmitStart = now;
				m_LoopEnd = now + Math.Max(0f, duration);
				m_StopTime = float.NegativeInfinity;
				if (!m_EnableEmission)
					m_EmissionOffTime = now;
			}
			if (withChildren)
				foreach (ParticleSystem child in Children())
					child.Play(false);
		}

		// Moves the play clock on by the time spent paused.
		void Shift(float dt)
		{
			m_PlayTime += dt;
			m_EmitStart += dt;
			if (!float.IsInfinity(m_LoopEnd))
				m_LoopEnd += dt;
			if (!float.IsInfinity(m_EmissionOffTime))
				m_EmissionOffTime += dt;
			m_LastBurstTime += dt;
			m_StopTime += dt;
		}

		public void Stop() { Stop(true, ParticleSystemStopBehavior.StopEmitting); }
		public void Stop(bool withChildren) { Stop(withChildren, ParticleSystemStopBehavior.StopEmitting); }

		public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
		{
			if (m_Paused)
			{
				Shift(Now - m_PauseTime);
				m_Paused = false;
			}
			if (m_Emitting)
			{
				m_StopTime = Math.Min(Now, EmissionEnd());
				m_Emitting = false;
			}
			if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear)
				ClearSelf();
			if (withChildren)
				foreach (ParticleSystem child in Children())
					child.Stop(false, stopBehavior);
		}

		public void Pause() { Pause(true); }

		public void Pause(bool withChildren)
		{
			if (!m_Paused)
			{
				m_Paused = true;
				m_PauseTime = Now;
			}
			if (withChildren)
				foreach (ParticleSystem child in Children())
					child.Pause(false);
		}

		void ClearSelf()
		{
			m_BurstCount = 0;
			m_LastBurstTime = float.NegativeInfinity;
			m_EmitStart = Clock;
		}

		public void Clear() { Clear(true); }

		public void Clear(bool withChildren)
		{
			ClearSelf();
			if (withChildren)
				foreach (ParticleSystem child in Children())
					child.ClearSelf();
		}

		public void Emit(int count)
		{
			if (count <= 0)
				return;
			float now = Clock;
			if (now >= m_LastBurstTime + startLifetime)
				m_BurstCount = 0;
			m_BurstCount = Math.Min(m_BurstCount + count, maxParticles);
			m_LastBurstTime = now;
		}

		/// <summary>
		/// Empty bodies: Unity advances the system by t seconds, while here the play state, time
		/// and particleCount do not change.
		/// </summary>
		public void Simulate(float t) { }
		public void Simulate(float t, bool withChildren) { }
		public void Simulate(float t, bool withChildren, bool restart) { }

		void OnEnable()
		{
			if (playOnAwake)
				Play(false);
		}

		void OnDisable()
		{
			Stop(false, ParticleSystemStopBehavior.StopEmittingAndClear);
		}
	}
}
