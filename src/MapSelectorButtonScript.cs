/*
 * One entry in the map selector. SetUpMapButton binds a MapInfo, and UpdateMapButton refreshes the
 * lock box, the number, the background sprite and the selected frame, which is lit only for the
 * map MapController has loaded. A tap loads an unlocked map or opens the locked panel, while press
 * and release scale the button as feedback.
 */
using UnityEngine;
using System.Collections;

public class MapSelectorButtonScript : MonoBehaviour
{
	public GameObject lockBox;
	public GameObject selectedBox;
	public tk2dTextMesh mapNumber;
	public tk2dSprite mapImageBG;
	public UIButton mapButton;

	public MapInfo buttonMapInfo { get; private set; }

	void Start ()
	{
		mapButton.AddInputDelegate (MapButtonPressedHandler);
	}

	public void SetUpMapButton (MapInfo mapInfo)
	{
		buttonMapInfo = mapInfo;	
		UpdateMapButton ();
	}

	public void UpdateMapButton ()
	{
		bool isLocked = buttonMapInfo.isLocked;
		lockBox.SetActive (isLocked);
		mapNumber.text = ((int)buttonMapInfo.mapID).ToString ();
		// Backgrounds cycle through ten sprites by the last digit of the ID. Map 12 uses Map2,
		// while maps 10 and 20 use Map10 instead of Map0.
		string mapImageStr = "MapSelectorButtonMap" + (((int)buttonMapInfo.mapID) % 10).ToString ();
		if (mapImageStr == "MapSelectorButtonMap0") {
			mapImageStr = "MapSelectorButtonMap10";
		}
		mapImageBG.SetSprite (mapImageStr);
		if (MapController.instance.currentMap != null && MapController.instance.currentMap.mapID == buttonMapInfo.mapID) {
			selectedBox.SetActive (true);
		} else {
			selectedBox.SetActive (false);
		}
	}

	#region Input and Animation
	void MapButtonPressedHandler (ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			AudioController.instance.PlayUISound (SoundEnum.soundButtonClick, 1.0f);
			if (buttonMapInfo != null) {
				if (!buttonMapInfo.isLocked) {
					// LoadMap ignores the map that is already shown.
					MapController.instance.LoadMap (buttonMapInfo.mapID);
				} else {
					PanelModel.instance.CreateMapLockedPanel (buttonMapInfo);
				}
			}
			// The scale is reset on every tap because PRESS enlarged the button.
			gameObject.transform.localScale = new Vector3 (1f, 1f, 1f);
		} else if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS && mapButton.enabled) {
			gameObject.transform.localScale = new Vector3 (1.1f, 1.1f, 1f);
		} else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF || ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF) {
			gameObject.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
		}
	}

	void ScaleUpGO (GameObject iGO)
	{
		StartCoroutine ("ScaleUpGOHelper", iGO);
	}

	IEnumerator ScaleUpGOHelper (GameObject iGO)
	{
		Vector3 originalScale = iGO.transform.localScale;
		float DUR = .1f;
		Utils.ScaleTo (iGO, new Vector3 (1.1f, 1.1f, 1.1f), DUR);
		yield return new WaitForSeconds (DUR);
		Utils.ScaleTo (iGO, originalScale, DUR);
	}
	#endregion Input and Animation
}
