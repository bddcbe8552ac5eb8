/*
 * Popup with three stage buttons for the custom boss, opened beside a map building.
 * InitializeButtons stores the three stages and sets each lock icon, button state and icon sprite
 * from StageModel. It then slides the popup to a spot kept inside the HUD camera's view, and it
 * needs the popup already parented because it reads the parent's position. Start wires the clicks,
 * and each button spawns the chosen custom boss before loading its own stage.
 */
using UnityEngine;

public class MapCustomSelectorScript : MonoBehaviour
{
	public tk2dSprite stageIcon1;
	public GameObject lockIcon1;
	public tk2dUIItem stageButton1;
	StageID stage1;

	public tk2dSprite stageIcon2;
	public GameObject lockIcon2;
	public tk2dUIItem stageButton2;
	StageID stage2;

	public tk2dSprite stageIcon3;
	public GameObject lockIcon3;
	public tk2dUIItem stageButton3;
	StageID stage3;

	/// <summary>
	/// Half-extents of the popup in world units, used to keep it on screen.
	/// </summary>
	float width = 2f, height = .75f;
	/// <summary>
	/// Offset from the parent at which the popup is first placed.
	/// </summary>
	Vector3 defaultPosition = new Vector3 (0.0f, 2f, -.8f);

	void Start ()
	{
		stageButton1.OnClick += StageButton1Pressed;
		stageButton2.OnClick += StageButton2Pressed;
		stageButton3.OnClick += StageButton3Pressed;
	}

	public void InitializeButtons (StageID stage1, StageID stage2, StageID stage3)
	{
		this.stage1 = stage1;
		// For a stage StageModel does not know, the ID is still stored, but that slot's icon, lock
		// and button keep their previous state.
		StageInfo cachedStage = StageModel.instance.GetStageInfo (stage1);
		if (cachedStage != null) {
			if (cachedStage.IsLocked ()) {
				lockIcon1.SetActive (true);
				stageButton1.enabled = false;
			} else {
				lockIcon1.SetActive (false);
				stageButton1.enabled = true;
			}
			// Sprite names follow the stage's integer value; for example, a stage whose value is 7
			// uses "StageIconStage7".
			string spriteString = "StageIconStage" + (int)cachedStage.stageID;
			stageIcon1.SetSprite (spriteString);
		}

		this.stage2 = stage2;
		cachedStage = StageModel.instance.GetStageInfo (stage2);
		if (cachedStage != null) {
			if (cachedStage.IsLocked ()) {
				lockIcon2.SetActive (true);
				stageButton2.enabled = false;
			} else {
				lockIcon2.SetActive (false);
				stageButton2.enabled = true;
			}
			string spriteString = "StageIconStage" + (int)cachedStage.stageID;
			stageIcon2.SetSprite (spriteString);
		}

		this.stage3 = stage3;
		cachedStage = StageModel.instance.GetStageInfo (stage3);
		if (cachedStage != null) {
			if (cachedStage.IsLocked ()) {
				lockIcon3.SetActive (true);
				stageButton3.enabled = false;
			} else {
				lockIcon3.SetActive (false);
				stageButton3.enabled = true;
			}
			string spriteString = "StageIconStage" + (int)cachedStage.stageID;
			stageIcon3.SetSprite (spriteString);
		}

		Vector3 fixedPosition = defaultPosition + this.gameObject.transform.parent.position;
		// Snaps to the default spot first; the clamped target computed below is then reached by an
		// animated move.
		transform.position = fixedPosition;

		float hudCameraHeight = HUD.instance.hudCamera.orthographicSize;
		Vector3 hudCameraPosition = HUD.instance.transform.position;
		float offsetY = fixedPosition.y - hudCameraPosition.y;
		// Pulls the top edge back inside the view. With orthographic size 5, offsetY 4.5 and
		// height 0.75, the sum 5.25 exceeds 5, so y drops by 0.25.
		if (offsetY + height > hudCameraHeight) {
			fixedPosition.y -= (offsetY + height - hudCameraHeight);
		}

		// The half-width of the view is the half-height times the camera's aspect ratio.
		float hudCameraWidth = hudCameraHeight * HUD.instance.hudCamera.aspect;
		float offsetX = fixedPosition.x - hudCameraPosition.x;
		if (offsetX + width > hudCameraWidth) {
			fixedPosition.x -= (offsetX + width - hudCameraWidth);
		} else if (offsetX - width < -hudCameraWidth) {
			fixedPosition.x -= (offsetX + hudCameraWidth - width);
		}

		// MoveTo gets a target relative to the parent and takes 0.2 seconds.
		Utils.MoveTo (this.gameObject, fixedPosition - this.gameObject.transform.parent.position, .2f);
	}

	#region Events

	void StageButton1Pressed ()
	{
		// An index of -1 and an index of 0 both spawn custom boss 1; any other index spawns index
		// plus one.
		int indexCustomBoss = BossesPanel.instance.currentCustomBossIndex;
		if (indexCustomBoss == -1) {
			BossController.instance.SpawnCustomBoss (1, AccountModel.instance.loginName, Vector3.zero, BossScript.DEFAULT_MAX_HP, 0);
		} else {
			BossController.instance.SpawnCustomBoss (indexCustomBoss + 1, AccountModel.instance.loginName, Vector3.zero, BossScript.DEFAULT_MAX_HP, 0);
		}
		StageController.instance.LoadStage (stage1);
	}

	void StageButton2Pressed ()
	{
		int indexCustomBoss = BossesPanel.instance.currentCustomBossIndex;
		if (indexCustomBoss == -1) {
			BossController.instance.SpawnCustomBoss (1, AccountModel.instance.loginName, Vector3.zero, BossScript.DEFAULT_MAX_HP, 0);
		} else {
			BossController.instance.SpawnCustomBoss (indexCustomBoss + 1, AccountModel.instance.loginName, Vector3.zero, BossScript.DEFAULT_MAX_HP, 0);
		}
		StageController.instance.LoadStage (stage2);
	}

	void StageButton3Pressed ()
	{
		int indexCustomBoss = BossesPanel.instance.currentCustomBossIndex;
		if (indexCustomBoss == -1) {
			BossController.instance.SpawnCustomBoss (1, AccountModel.instance.loginName, Vector3.zero, BossScript.DEFAULT_MAX_HP, 0);
		} else {
			BossController.instance.SpawnCustomBoss (indexCustomBoss + 1, AccountModel.instance.loginName, Vector3.zero, BossScript.DEFAULT_MAX_HP, 0);
		}
		StageController.instance.LoadStage (stage3);
	}

	#endregion
}
