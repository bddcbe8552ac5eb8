/*
 * Root component of a stage prefab. It shifts the stage for iPad, sets up its four wall objects on
 * Start, routes splatter placement to the stage's splatter areas and shows unlock features by
 * index. Splatter calls try the areas in list order and stop at the first one that returns a
 * result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StageScript : MonoBehaviour
{
	public virtual void Awake()
	{
		// Offset by GameConstants.IPAD_STAGE_POS in Awake, before any Start runs.
		if (GameModel.IsIPad())
		{
			base.transform.position += GameConstants.IPAD_STAGE_POS;
		}
	}

	public virtual void Start()
	{
		// On iPad the top wall is raised to local y 9.2 unless moveTopOnIpad is cleared.
		if (this.moveTopOnIpad && GameModel.IsIPad())
		{
			Vector3 localPosition = this.topWallGO.transform.localPosition;
			localPosition.y = 9.2f;
			this.topWallGO.transform.localPosition = localPosition;
		}
		// Each side wall gets a UILocationInfo with the same in and out positions and zero
		// animation time, then Utils.MoveIn places it: the left wall at x -1.01 with a CenterRight
		// anchor, the right wall at x 1.01 with a CenterLeft anchor.
		Vector3 vector = new Vector3(-1.01f, 0f, 0f);
		UILocationInfo uILocationInfo = this.leftWallGO.gameObject.AddComponent<UILocationInfo>();
		uILocationInfo.Pos_IN = vector;
		uILocationInfo.Pos_OUT = vector;
		uILocationInfo.Pos_IN_IPAD = vector;
		uILocationInfo.Pos_OUT_IPAD = vector;
		uILocationInfo.anchor = UILocationInfo.Anchor.CenterRight;
		uILocationInfo.animDuration = 0f;
		Vector3 vector2 = new Vector3(1.01f, 0f, 0f);
		UILocationInfo uILocationInfo2 = this.rightWallGO.gameObject.AddComponent<UILocationInfo>();
		uILocationInfo2.Pos_IN = vector2;
		uILocationInfo2.Pos_OUT = vector2;
		uILocationInfo2.Pos_IN_IPAD = vector2;
		uILocationInfo2.Pos_OUT_IPAD = vector2;
		uILocationInfo2.anchor = UILocationInfo.Anchor.CenterLeft;
		uILocationInfo2.animDuration = 0f;
		Utils.MoveIn(this.leftWallGO);
		Utils.MoveIn(this.rightWallGO);
		// Each wall gets a WallScript naming its side and the shared wall tag; these components
		// are added, not looked up.
		WallScript wallScript = this.leftWallGO.AddComponent<WallScript>();
		wallScript.wallId = WallID.Left;
		WallScript wallScript2 = this.rightWallGO.AddComponent<WallScript>();
		wallScript2.wallId = WallID.Right;
		WallScript wallScript3 = this.topWallGO.AddComponent<WallScript>();
		wallScript3.wallId = WallID.Top;
		WallScript wallScript4 = this.bottomWallGO.AddComponent<WallScript>();
		wallScript4.wallId = WallID.Bottom;
		this.leftWallGO.tag = GameConstants.TAG_WALL;
		this.rightWallGO.tag = GameConstants.TAG_WALL;
		this.topWallGO.tag = GameConstants.TAG_WALL;
		this.bottomWallGO.tag = GameConstants.TAG_WALL;
	}

	public GameObject CreateSplatObject(GameObject prefab, Vector3 position, Quaternion rotation, bool adjustGameObject = true)
	{
		// Returns the first non-null object any area creates, or null when every area returns
		// null.
		foreach (StageScript.SplatterAreasPair splatterAreasPair in this.splatterAreas)
		{
			foreach (StageSplatterArea stageSplatterArea in splatterAreasPair.splatterAreas)
			{
				GameObject gameObject = stageSplatterArea.CreateSplatterObject(prefab, position, rotation, adjustGameObject);
				if (gameObject != null)
				{
					return gameObject;
				}
			}
		}
		return null;
	}

	public GameObject CreateSplatObject(GameObject prefab, Vector3 position, Quaternion rotation, SplatterAreaOrientation whereToSplat, bool adjustGameObject = true)
	{
		foreach (StageScript.SplatterAreasPair splatterAreasPair in this.splatterAreas)
		{
			// Same search, limited to pairs of the requested orientation.
			if (splatterAreasPair.type == whereToSplat)
			{
				foreach (StageSplatterArea stageSplatterArea in splatterAreasPair.splatterAreas)
				{
					GameObject gameObject = stageSplatterArea.CreateSplatterObject(prefab, position, rotation, adjustGameObject);
					if (gameObject != null)
					{
						return gameObject;
					}
				}
			}
		}
		return null;
	}

	public bool AttachSplatObject(GameObject goToAttach, bool adjustGameObject = true)
	{
		foreach (StageScript.SplatterAreasPair splatterAreasPair in this.splatterAreas)
		{
			foreach (StageSplatterArea stageSplatterArea in splatterAreasPair.splatterAreas)
			{
				// True as soon as one area attaches the object; false if none does.
				if (stageSplatterArea.AttachSplatterObject(goToAttach, adjustGameObject))
				{
					return true;
				}
			}
		}
		return false;
	}

	public bool AttachSplatObject(GameObject goToAttach, SplatterAreaOrientation whereToSplat, bool adjustGameObject = true)
	{
		foreach (StageScript.SplatterAreasPair splatterAreasPair in this.splatterAreas)
		{
			if (splatterAreasPair.type == whereToSplat)
			{
				foreach (StageSplatterArea stageSplatterArea in splatterAreasPair.splatterAreas)
				{
					if (stageSplatterArea.AttachSplatterObject(goToAttach, adjustGameObject))
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	public void ShowFeature(int featureID, bool show = true, bool justUnlocked = false)
	{
		// Indices outside the list or pointing at a null slot are ignored, so unlock counts larger
		// than the list do no harm.
		if (this.stageFeatures.Count > featureID && featureID >= 0 && this.stageFeatures[featureID] != null)
		{
			this.stageFeatures[featureID].ShowFeature(justUnlocked);
		}
	}

	public StageID stageID;

	public GameObject topWallGO;

	public GameObject bottomWallGO;

	public GameObject leftWallGO;

	public GameObject rightWallGO;

	public tk2dSprite background;

	public List<StageScript.SplatterAreasPair> splatterAreas;

	/// <summary>
	/// Indexed by the feature numbers that StageController derives from unlock counts.
	/// </summary>
	public List<StageFeatureScript> stageFeatures = new List<StageFeatureScript>(6);

	public bool moveTopOnIpad = true;

	/// <summary>
	/// Groups splatter areas by orientation for the filtered overloads.
	/// </summary>
	[Serializable]
	public struct SplatterAreasPair
	{
		public SplatterAreaOrientation type;

		public List<StageSplatterArea> splatterAreas;
	}
}
