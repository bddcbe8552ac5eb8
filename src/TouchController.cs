using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns the device's touches (or, without touches, the left mouse button) into the game's touch
/// events in world space, and tracks each touch's velocity. A touch reports Began once, Moved on
/// every frame it is held (also when it does not move) and Ended when it lifts or is cancelled.
/// Remote players' touches come in through SetProxyTouch: they are tracked for velocity only,
/// since TouchSimulator hands them to the touched object and the weapon itself.
/// </summary>
public class TouchController : Singleton<TouchController>
{
	/// <summary>
	/// Local touches the game expects at once; callers size their per-touch tables with it.
	/// </summary>
	public const int MAX_TOUCHES = 10;

	/// <summary>
	/// The mouse counts as touch 0; it is read only while no finger touches the screen.
	/// </summary>
	private const int MOUSE_TOUCH_INDEX = 0;

	/// <summary>
	/// Velocity is the distance covered over about this many seconds, so a flick keeps its speed
	/// into the Ended event and a held finger slows to zero.
	/// </summary>
	private const float VELOCITY_WINDOW = 0.1f;

	public event TouchEventDelegate touchEvent;

	private struct TouchSample
	{
		public float time;
		public Vector3 position;
	}

	private Dictionary<int, List<TouchSample>> touchSamples = new Dictionary<int, List<TouchSample>>();

	private bool mouseTouchActive;

	private void Update()
	{
		int touchCount = Input.touchCount;
		if (touchCount > 0)
		{
			for (int i = 0; i < touchCount; i++)
			{
				Touch touch = Input.GetTouch(i);
				switch (touch.phase)
				{
				case TouchPhase.Began:
					RaiseTouch(touch.fingerId, TouchType.Began, touch.position);
					break;
				case TouchPhase.Moved:
				case TouchPhase.Stationary:
					RaiseTouch(touch.fingerId, TouchType.Moved, touch.position);
					break;
				case TouchPhase.Ended:
				case TouchPhase.Canceled:
					RaiseTouch(touch.fingerId, TouchType.Ended, touch.position);
					break;
				}
			}
			return;
		}

		if (!mouseTouchActive)
		{
			if (Input.GetMouseButtonDown(0))
			{
				mouseTouchActive = true;
				RaiseTouch(MOUSE_TOUCH_INDEX, TouchType.Began, Input.mousePosition);
			}
		}
		else if (Input.GetMouseButtonUp(0) || !Input.GetMouseButton(0))
		{
			mouseTouchActive = false;
			RaiseTouch(MOUSE_TOUCH_INDEX, TouchType.Ended, Input.mousePosition);
		}
		else
		{
			RaiseTouch(MOUSE_TOUCH_INDEX, TouchType.Moved, Input.mousePosition);
		}
	}

	/// <summary>
	/// Converts the screen point to the main camera's world space, records it, then tells the
	/// listeners. The world point lies on the camera's plane, in front of everything it shows.
	/// </summary>
	private void RaiseTouch(int touchIndex, TouchType touchType, Vector2 screenPosition)
	{
		Camera camera = Camera.main;
		if (camera == null)
		{
			return;
		}

		Vector3 worldPosition = camera.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, 0f));
		TrackTouch(touchIndex, touchType, worldPosition);

		if (touchEvent != null)
		{
			touchEvent(touchIndex, touchType, worldPosition);
		}
	}

	/// <summary>
	/// Velocity of the touch in world units per second over the last VELOCITY_WINDOW seconds (z is
	/// 0). Zero for an unknown touch or one that has not moved. It stays readable after Ended until
	/// that touch index begins again.
	/// </summary>
	public Vector3 GetTouchVelocity(int touchIndex)
	{
		List<TouchSample> samples;
		if (!touchSamples.TryGetValue(touchIndex, out samples) || samples.Count < 2)
		{
			return Vector3.zero;
		}

		TouchSample first = samples[0];
		TouchSample last = samples[samples.Count - 1];
		float deltaTime = last.time - first.time;
		if (deltaTime <= 0f)
		{
			return Vector3.zero;
		}

		Vector3 velocity = (last.position - first.position) / deltaTime;
		velocity.z = 0f;
		return velocity;
	}

	/// <summary>
	/// Records a remote player's touch (already in world space) so its velocity can be read. It
	/// raises no touchEvent.
	/// </summary>
	public void SetProxyTouch(int touchID, TouchType touchType, Vector3 position)
	{
		TrackTouch(touchID, touchType, position);
	}

	private void TrackTouch(int touchIndex, TouchType touchType, Vector3 position)
	{
		List<TouchSample> samples;
		if (!touchSamples.TryGetValue(touchIndex, out samples))
		{
			samples = new List<TouchSample>();
			touchSamples[touchIndex] = samples;
		}

		if (touchType == TouchType.Began)
		{
			samples.Clear();
		}

		TouchSample sample;
		sample.time = Time.time;
		sample.position = position;
		samples.Add(sample);

		// Keeps the newest sample older than the window as the starting point, so the velocity
		// always spans at least the whole window once the touch is that old.
		float windowStart = sample.time - VELOCITY_WINDOW;
		while (samples.Count > 2 && samples[1].time <= windowStart)
		{
			samples.RemoveAt(0);
		}
	}
}
