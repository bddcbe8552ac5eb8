// Stand-in for UnityEngine.Input with KeyCode, Touch and TouchPhase: keys, mouse, touches and the
// accelerometer as fed by the host (EngineHost.SetKey / SetMouse / SetTouches / SetAcceleration).
// "Down" and "Up" are true for the one frame after the change, like the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Escape = 27,
		Space = 32,
		Alpha0 = 48,
		Alpha1 = 49,
		Alpha2 = 50,
		Alpha3 = 51,
		Alpha4 = 52,
		Alpha5 = 53,
		Alpha6 = 54,
		Alpha7 = 55,
		Alpha8 = 56,
		Alpha9 = 57,
		BackQuote = 96,
		B = 98,
		C = 99,
		F = 102,
		G = 103,
		H = 104,
		I = 105,
		K = 107,
		N = 110,
		O = 111,
		P = 112,
		Q = 113,
		R = 114,
		S = 115,
		X = 120,
		Z = 122,
		RightShift = 303,
		LeftShift = 304,
		LeftAlt = 308,
		Mouse0 = 323,
		Mouse1 = 324,
		Mouse2 = 325
	}

	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	/// <summary>
	/// Only position, movement, timing, tap count and phase are kept. Unity's Touch also carries
	/// pressure, radius, type, rawPosition and the stylus angles, which this stub lacks.
	/// </summary>
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		// Host state (changed between frames) and what the current frame sees.
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_PressedSince = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_ReleasedSince = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_FrameHeld = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_FrameDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_FrameUp = new HashSet<KeyCode>();
		static readonly List<Touch> s_Touches = new List<Touch>();
		static Touch[] s_FrameTouches = new Touch[0];
		static string s_PendingText = string.Empty;
		static string s_FrameText = string.Empty;
		static Vector3 s_MousePosition;
		static Vector3 s_Acceleration;

		public static bool GetKey(KeyCode key)
		{
			return s_FrameHeld.Contains(key);
		}

		/// <summary>
		/// Only "space", "escape", "left shift", "right shift", "left alt", "`" and single letters
		/// or digits are known to this stub, in any case. Any other name, such as "up" or "return",
		/// throws ArgumentException here, while Unity accepts those names.
		/// </summary>
		public static bool GetKey(string name)
		{
			return GetKey(KeyFromName(name));
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return s_FrameDown.Contains(key);
		}

		public static bool GetKeyDown(string name)
		{
			return GetKeyDown(KeyFromName(name));
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return s_FrameUp.Contains(key);
		}

		public static bool GetKeyUp(string name)
		{
			return GetKeyUp(KeyFromName(name));
		}

		public static bool GetMouseButton(int button)
		{
			return GetKey(MouseKey(button));
		}

		public static bool GetMouseButtonDown(int button)
		{
			return GetKeyDown(MouseKey(button));
		}

		public static bool GetMouseButtonUp(int button)
		{
			return GetKeyUp(MouseKey(button));
		}

		// Characters typed during the frame (fed by EngineHost.TypeText).
		public static string inputString
		{
			get { return s_FrameText; }
		}

		public static Vector3 mousePosition
		{
			get { return s_MousePosition; }
		}

		public static Vector3 acceleration
		{
			get { return s_Acceleration; }
		}

		public static int touchCount
		{
			get { return s_FrameTouches.Length; }
		}

		public static Touch GetTouch(int index)
		{
			if (index < 0 || index >= s_FrameTouches.Length)
				throw new ArgumentException("Index out of bounds.");
			return s_FrameTouches[index];
		}

		static KeyCode MouseKey(int button)
		{
			return (KeyCode)((int)KeyCode.Mouse0 + button);
		}

		static KeyCode KeyFromName(string name)
		{
			if (string.IsNullOrEmpty(name))
				throw new ArgumentException("Input Key named: " + name + " is unknown");
			string n = name.ToLowerInvariant();
			switch (n)
			{
				case "space": return KeyCode.Space;
				case "escape": return KeyCode.Escape;
				case "left shift": return KeyCode.LeftShift;
				case "right shift": return KeyCode.RightShift;
				case "left alt": return KeyCode.LeftAlt;
				case "`": return KeyCode.BackQuote;
			}
			if (n.Length == 1)
			{
				char c = n[0];
				if ((c >= 'a' && c <= 'z') || (c >= '0' && c <= '9'))
					return (KeyCode)c;
			}
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		// ---- host side -----------------------------------------------------------------------------

		internal static void SetKey(KeyCode key, bool down)
		{
			if (down)
			{
				if (s_Held.Add(key))
					s_PressedSince.Add(key);
			}
			else
			{
				if (s_Held.Remove(key))
					s_ReleasedSince.Add(key);
			}
		}

		internal static void TypeText(string text)
		{
			s_PendingText += text ?? string.Empty;
		}

		internal static void SetMousePosition(Vector3 position)
		{
			s_MousePosition = position;
		}

		internal static void SetMouseButton(int button, bool down)
		{
			SetKey(MouseKey(button), down);
		}

		internal static void SetTouches(Touch[] touches)
		{
			s_Touches.Clear();
			if (touches != null)
				s_Touches.AddRange(touches);
		}

		internal static void SetAcceleration(Vector3 acceleration)
		{
			s_Acceleration = acceleration;
		}

		internal static void BeginFrame()
		{
			s_FrameDown.Clear();
			s_FrameUp.Clear();
			s_FrameDown.UnionWith(s_PressedSince);
			s_FrameUp.UnionWith(s_ReleasedSince);
			s_PressedSince.Clear();
			s_ReleasedSince.Clear();
			s_FrameHeld.Clear();
			s_FrameHeld.UnionWith(s_Held);
			s_FrameTouches = s_Touches.ToArray();
			s_FrameText = s_PendingText;
			s_PendingText = string.Empty;
		}

		// Touches move on by themselves: Began/Moved become Stationary, Ended/Canceled go away.
		internal static void EndFrame()
		{
			for (int i = s_Touches.Count - 1; i >= 0; i--)
			{
				Touch t = s_Touches[i];
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
				{
					s_Touches.RemoveAt(i);
					continue;
				}
				t.phase = TouchPhase.Stationary;
				t.deltaPosition = Vector2.zero;
				s_Touches[i] = t;
			}
		}

		internal static void Reset()
		{
			s_Held.Clear();
			s_PressedSince.Clear();
			s_ReleasedSince.Clear();
			s_FrameHeld.Clear();
			s_FrameDown.Clear();
			s_FrameUp.Clear();
			s_Touches.Clear();
			s_FrameTouches = new Touch[0];
			s_PendingText = string.Empty;
			s_FrameText = string.Empty;
			s_MousePosition = Vector3.zero;
			s_Acceleration = Vector3.zero;
		}
	}
}
