/*
 * Builds and drives a map picker panel that slides in at the bottom of the HUD camera view. Start
 * works out the shown and hidden heights from the camera, widens the background and both scroll
 * lists to the screen, fills one list with maps 1 to 10 and the other with maps 11 to 20, and on
 * non-iPad devices snaps the panel down if MapModel records it as hidden. The toggle button slides
 * the whole panel between the two heights. The mirror button swaps which list sits at buttonUpY
 * and parks the other at y -50. mapButtonDic lets UpdateAllButtons refresh every button that was
 * set up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapSelectorScript : MonoBehaviour 
{
	
	public tk2dButton toggleButton;
	public tk2dButton mirrorButton;
	public GameObject toggleArrow;
	/// <summary>
	/// Local y the panel rests at when shown and when slid down; both are set once in Start and upY
	/// is compared exactly in ToggleMapSelector.
	/// </summary>
	private float upY;
	private float downY;
	public GameObject topButtons;
	public GameObject selectorBG;
	public UIScrollList selectorScrollList;
	public UIScrollList selectorMirrorScrollList;
	/// <summary>
	/// Maps each set-up map ID to its button; filled in InitializeButtons and read by the update
	/// methods.
	/// </summary>
	Dictionary<MapID,MapSelectorButtonScript>mapButtonDic;
	
	private float moveTime = 0.2f;
	private float topOffset = 0.8f;
	private float BottomOffset = -0.6f;
	private float iPadExtraY = 0.35f;
	private float buttonUpY = -0.05f;
	private float testCameraWidth = 8.95f;//8.95 is the min width to fit both mirror and normal buttons. This is the original orth cam size

	// Use this for initialization
	void Start () 
	{
		mapButtonDic = new Dictionary<MapID, MapSelectorButtonScript>(Comparers.MapIDComparer);
		
		float camSize = HUD.instance.hudCamera.orthographicSize;
		// Heights are offsets from the bottom edge of the camera view: with orthographicSize 5 and
		// camera y 0, upY is -5 + 0.8 = -4.2 and downY is -5 - 0.6 = -5.6, and an iPad raises upY
		// to -3.85.
		upY = -camSize+topOffset+HUD.instance.hudCamera.transform.position.y;
		downY = -camSize+BottomOffset+HUD.instance.hudCamera.transform.position.y;
		
		if(GameModel.IsIPad())
		{
			upY+=iPadExtraY;
		}
		
		mirrorButton.ButtonPressedEvent += MirrorModeButtonHandler;
		toggleButton.ButtonPressedEvent += ToggleButtonHandler;
		
		mirrorButton.viewCamera = HUD.instance.hudCamera;
		toggleButton.viewCamera = HUD.instance.hudCamera;	
		
		// ResizeSelector multiplies the current scales and areas, so it must run only once per
		// instance or the widths compound.
		ResizeSelector();
		
		InitializeButtons();
		
		// The panel starts shown at upY, and ToggleMapSelector treats a y exactly equal to upY as
		// shown.
		transform.localPosition = new Vector3(transform.localPosition.x, upY, transform.localPosition.z);
		
		if(GameModel.IsIPad())
		{
			// On iPad the toggle button is disabled and hidden, so the panel stays up, and the
			// mirror button moves 2 units left in world space.
			Vector3 newPos = mirrorButton.transform.position;
			newPos.x-=2.0f;
			mirrorButton.transform.position = newPos;
			toggleButton.enabled = false;
			toggleButton.gameObject.SetActive(false);
		}
		else if(MapModel.instance!=null)
		{
			if(!MapModel.instance.isMapSelectorShowing)
			{
				// Zero move time snaps the panel down so it appears already hidden.
				MoveMapSelectorDown(false);
			}
		}
	}
	
	private void ResizeSelector()
	{
		//NOTE - we need to resize the BG, the scroll lists and the topButtons
		
		float halfWidth = HUD.instance.hudCamera.orthographicSize*HUD.GetAspectRatio();
		// Widths scale by the current half width over the 8.95 reference: a half width of 10 gives
		// about 1.117, widening the background and both viewable areas by that factor while
		// heights stay unchanged.
		float newToTestRatio = halfWidth/testCameraWidth;
		
		//scale the BG
		selectorBG.transform.localScale = new Vector3(selectorBG.transform.localScale.x*newToTestRatio, selectorBG.transform.localScale.y, selectorBG.transform.localScale.z);
		
		//move the topButtons
		topButtons.transform.localPosition = new Vector3(-halfWidth,topButtons.transform.localPosition.y,topButtons.transform.localPosition.z);
		
		//resize the scroll lists - these should be independant
		selectorScrollList.viewableArea = new Vector2(selectorScrollList.viewableArea.x*newToTestRatio,selectorScrollList.viewableArea.y);
		selectorMirrorScrollList.viewableArea = new Vector2(selectorMirrorScrollList.viewableArea.x*newToTestRatio, selectorMirrorScrollList.viewableArea.y);
		
		selectorScrollList.UpdateCamera();
		selectorMirrorScrollList.UpdateCamera();
	}
	
	/// <summary>
	/// Initializes the buttons.
	/// </summary>
	void InitializeButtons()
	{	
		// The normal list starts in view at buttonUpY and the mirror list is parked at y -50 until
		// the mirror button swaps them.
		selectorScrollList.transform.localPosition = new Vector3(selectorScrollList.transform.localPosition.x, buttonUpY, selectorScrollList.transform.localPosition.z);
		selectorMirrorScrollList.transform.localPosition = new Vector3(selectorMirrorScrollList.transform.localPosition.x, -50.0f, selectorMirrorScrollList.transform.localPosition.z);
		GameObject prefabButton = Resources.Load("Prefabs/Maps/MapSelectorButton") as GameObject;
		
		//first lets load the normal maps (ID 1-10)
		for(int i=1;i<=10;i++)
		{
			GameObject newButton = GameObject.Instantiate(prefabButton) as GameObject;
			MapSelectorButtonScript buttonScript = newButton.GetComponent<MapSelectorButtonScript>();
			
			if(buttonScript!=null)
			{
				// A missing MapInfo leaves the button unset and out of mapButtonDic, but its list
				// item is still added below.
				MapInfo info = MapModel.instance.GetMapInfo((MapID)i);
				
				if(info!=null)
				{
					buttonScript.SetUpMapButton(info);
					// Indexer assignment, so a repeated mapID replaces the earlier button instead
					// of throwing.
					mapButtonDic[info.mapID] = buttonScript;
				}
			}
			
			UIListItemContainer listItem = newButton.GetComponent<UIListItemContainer>();
			
			if(listItem != null)
			{
				selectorScrollList.AddItem(listItem);
			}
		}
		
		//now we load the mirror maps (ID 11-20)
		for(int i=11;i<=20;i++)
		{
			GameObject newButton = GameObject.Instantiate(prefabButton) as GameObject;
			MapSelectorButtonScript buttonScript = newButton.GetComponent<MapSelectorButtonScript>();
			
			if(buttonScript!=null)
			{
				MapInfo info = MapModel.instance.GetMapInfo((MapID)i);
				
				if(info!=null)
				{
					buttonScript.SetUpMapButton(info);
					mapButtonDic[info.mapID] = buttonScript;
				}
			}
			
			UIListItemContainer listItem = newButton.GetComponent<UIListItemContainer>();
			
			if(listItem != null)
			{
				selectorMirrorScrollList.AddItem(listItem);
			}
		}
	}
	
	/// <summary>
	/// Updates a button.
	/// </summary>
	/// <param name='updateButtonID'>
	/// ID of the button to be updated
	/// </param>
	void UpdateButton(MapID updateButtonID)
	{
		if(mapButtonDic.ContainsKey(updateButtonID))
		{
			MapSelectorButtonScript oldButton = mapButtonDic[updateButtonID];
			
			if(oldButton!= null)
			{
				oldButton.UpdateMapButton();
			}
		}
	}
	
	public void UpdateAllButtons()
	{
		foreach(KeyValuePair<MapID,MapSelectorButtonScript> kvp in mapButtonDic)
		{
			kvp.Value.UpdateMapButton();
		}
	}
	
	/// <summary>
	/// Hides the map selector.
	/// </summary>
	void HideMapSelector()
	{
		Utils.MoveTo(gameObject, new Vector3(transform.localPosition.x, -50.0f, transform.localPosition.z),moveTime);
		Utils.RotateTo(toggleArrow, new Vector3(0,0,0), moveTime);
	}
	
	/// <summary>
	/// Moves the map selector down.
	/// </summary>
	public void MoveMapSelectorDown(bool iNeedAnimation=true)
	{
		// Passing false gives zero duration; Start uses this to snap into place.
		if(iNeedAnimation)
		{
			Utils.MoveTo(gameObject, new Vector3(transform.localPosition.x, downY, transform.localPosition.z),moveTime);
			Utils.RotateTo(toggleArrow, new Vector3(0,0,180.0f),moveTime);
		}
		else
		{
			Utils.MoveTo(gameObject, new Vector3(transform.localPosition.x, downY, transform.localPosition.z),0.0f);
			Utils.RotateTo(toggleArrow, new Vector3(0,0,180.0f),0.0f);
		}
		
		mirrorButton.gameObject.SetActive(false);
		
		if(MapModel.instance!=null)
		{
			// Start reads this flag to decide whether to hide the panel on the next load.
			MapModel.instance.isMapSelectorShowing=false;
		}
	}
	
	/// <summary>
	/// Moves the map selector up.
	/// </summary>
	void MoveMapSelectorUp()
	{
		Utils.MoveTo(gameObject, new Vector3(transform.localPosition.x, upY, transform.localPosition.z),moveTime);
		Utils.RotateTo(toggleArrow, new Vector3(0,0,0),moveTime);
		mirrorButton.gameObject.SetActive(false);
		
		if(MapModel.instance!=null)
		{
			MapModel.instance.isMapSelectorShowing=true;
		}
	}
	
	/// <summary>
	/// Toggles the map selector.
	/// </summary>
	IEnumerator ToggleMapSelector()
	{
		toggleButton.enabled = false;
		
		// Exact float match: any other y, including one in the middle of a slide, counts as down,
		// so the panel moves up.
		if(this.transform.localPosition.y == upY)
		{
			MoveMapSelectorDown();	
		}
		else
		{
			MoveMapSelectorUp();
		}
		
		// The toggle button stays disabled for one moveTime, so a press during the slide is
		// ignored.
		yield return new WaitForSeconds(moveTime);
		
		toggleButton.enabled = true;
	}
	
	/// <summary>
	/// Toggles button handler.
	/// </summary>
	void ToggleButtonHandler(tk2dButton sender)
	{
		StartCoroutine(ToggleMapSelector());
	}
	
	/// <summary>
	/// Mirror Mode button handler.
	/// </summary>
	void MirrorModeButtonHandler(tk2dButton sender)
	{
		Vector3 upButtonLocalPos = selectorScrollList.transform.localPosition;
		
		// Whichever list is not exactly at buttonUpY is raised there and the other goes to y -50,
		// so each press swaps the two lists.
		if(upButtonLocalPos.y != buttonUpY)
		{
			selectorScrollList.transform.localPosition = new Vector3(selectorScrollList.transform.localPosition.x, buttonUpY, selectorScrollList.transform.localPosition.z);
			selectorMirrorScrollList.transform.localPosition = new Vector3(selectorMirrorScrollList.transform.localPosition.x, -50.0f, selectorMirrorScrollList.transform.localPosition.z);
		}
		else
		{
			selectorScrollList.transform.localPosition = new Vector3(selectorScrollList.transform.localPosition.x, -50.0f, selectorScrollList.transform.localPosition.z);
			selectorMirrorScrollList.transform.localPosition = new Vector3(selectorMirrorScrollList.transform.localPosition.x, buttonUpY, selectorMirrorScrollList.transform.localPosition.z);
		}
	}
}
