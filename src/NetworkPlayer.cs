/*
 * Represents a remote multiplayer participant and replays their touch messages locally. Each
 * player gets a sequential PlayerID and its own ProxyWeaponController, added to the
 * MultiplayerController's GameObject. Each touch index gets a TouchSimulator, created on first
 * use. Process drops moves and ends whose touch ID was never seen beginning. ClearTouches ends any
 * active simulators, and Destroy removes the simulators and the weapon component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class NetworkPlayer
{
	public string FriendCode { get; private set; }

	public int PlayerID { get; private set; }

	public ProxyWeaponController WeaponController { get; private set; }

	public NetworkPlayer(string friendCode)
	{
		this.FriendCode = friendCode;
		this.WeaponController = MultiplayerController.instance.gameObject.AddComponent<ProxyWeaponController>();
		// A static counter starting at 1, shared by all instances and advanced on each
		// construction, so IDs are never reused.
		this.PlayerID = NetworkPlayer._PlayerID++;
	}

	public void Process(TouchMessage touchMessage)
	{
		if (touchMessage.TouchType == "touch_began")
		{
			this.activeTouchIDs.Add(touchMessage.TouchID);
		}
		else if (!this.activeTouchIDs.Contains(touchMessage.TouchID))
		{
			return;
		}
		// The simulator is created on the first message for an index and reused for later touches
		// on that index.
		if (!this.touchSimulators.ContainsKey(touchMessage.TouchIndex))
		{
			TouchSimulator component = UnityEngine.Object.Instantiate<GameObject>(TouchSimulator.simulatorPrefab, touchMessage.Position, Quaternion.identity).GetComponent<TouchSimulator>();
			this.touchSimulators[touchMessage.TouchIndex] = component;
			// The simulator's touch ID is index + PlayerID * 100; player 2, index 3 gives 203,
			// which keeps players apart while indices stay below 100.
			this.touchSimulators[touchMessage.TouchIndex].Init(touchMessage.TouchIndex + this.PlayerID * 100, this.WeaponController);
		}
		if (touchMessage.TouchType == "touch_began")
		{
			// The position is set before TouchAction so Began reports the start point.
			// SetActive(true) comes last, and its OnEnable resets the simulator's interpolation
			// start and end to this position.
			this.touchSimulators[touchMessage.TouchIndex].transform.position = touchMessage.Position;
			this.touchSimulators[touchMessage.TouchIndex].SetTouchedObject(touchMessage.TouchedObject, touchMessage.LoginName);
			this.touchSimulators[touchMessage.TouchIndex].TouchAction(TouchType.Began);
			this.touchSimulators[touchMessage.TouchIndex].gameObject.SetActive(true);
		}
		else if (touchMessage.TouchType == "touch_moved")
		{
			// A move only sets a new interpolation target; the simulator's Update moves it and
			// fires Moved each frame.
			this.touchSimulators[touchMessage.TouchIndex].Sync(touchMessage.Position);
		}
		else if (touchMessage.TouchType == "touch_ended")
		{
			this.touchSimulators[touchMessage.TouchIndex].transform.position = touchMessage.Position;
			this.touchSimulators[touchMessage.TouchIndex].TouchAction(TouchType.Ended);
			// Deactivating stops further Moved events from Update, and the simulator's OnDisable
			// clears its touched object.
			this.touchSimulators[touchMessage.TouchIndex].gameObject.SetActive(false);
			this.activeTouchIDs.Remove(touchMessage.TouchID);
		}
	}

	public void ClearTouches()
	{
		this.activeTouchIDs.Clear();
		foreach (TouchSimulator touchSimulator in this.touchSimulators.Values)
		{
			// Only visible simulators are ended, since inactive ones already sent Ended.
			if (touchSimulator.gameObject.activeSelf)
			{
				touchSimulator.TouchAction(TouchType.Ended);
				touchSimulator.gameObject.SetActive(false);
			}
		}
	}

	public void Destroy()
	{
		// Destroys each simulator's GameObject, then the proxy weapon component added in the
		// constructor.
		using (Dictionary<int, TouchSimulator>.KeyCollection.Enumerator enumerator = this.touchSimulators.Keys.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				int key = enumerator.Current;
				TouchSimulator touchSimulator = this.touchSimulators[key];
				UnityEngine.Object.Destroy(touchSimulator.gameObject);
			}
		}
		UnityEngine.Object.Destroy(this.WeaponController);
	}

	private static int _PlayerID = 1;

	private Dictionary<int, TouchSimulator> touchSimulators = new Dictionary<int, TouchSimulator>();

	private HashSet<string> activeTouchIDs = new HashSet<string>();
}
