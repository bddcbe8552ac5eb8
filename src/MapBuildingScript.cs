/*
 * Drives one stage building on the map: its button bobs up and down every frame and opens the
 * stage's info panel when clicked. Start creates a map boss at each boss position of the stage,
 * keeping null where MapController returns none, and the XP and new-weapon handlers retry only
 * those null slots. OnDestroy unsubscribes the handlers and destroys the created boss scripts.
 */
using UnityEngine;

public class MapBuildingScript : MonoBehaviour {
	public tk2dUIItem 				mapButton;
	public StageID					buildingStage;
	public MapBossPositionScript[]	bossPositions;
	public tk2dSprite				stageIconSprite;
	/// <summary>
	/// One slot per boss in the stage info; a slot stays null until CreateMapBoss returns a script
	/// for it.
	/// </summary>
	public MapBossScript[]			mapBossScripts { get; private set; }

	void Start () {
		mapButton.OnClick += this.MapButtonHandler;
		Singleton<GameController>.instance.XPUpdatedDelegate += this.XPUpdatedHandler;
		Singleton<WeaponModel>.instance.gotNewWeaponDelegate += this.GotNewWeaponHandler;
		
		// Base height for the bobbing in Update, taken before the first Update moves the button.
		initY = mapButton.gameObject.transform.localPosition.y;
		
		StageInfo stageInfo = Singleton<StageModel>.instance.GetStageInfo(buildingStage);
		if(stageInfo != null && stageInfo.bosses != null) {
			mapBossScripts = new MapBossScript[stageInfo.bosses.Length];
			for(int i = 0; i < stageInfo.bosses.Length && i < bossPositions.Length; i++) {
				MapBossScript bossScript = Singleton<MapController>.instance.CreateMapBoss(stageInfo.bosses[i], buildingStage, bossPositions[i]);
				if(bossScript != null){
					// Position of this stage within the current map, counting from 1 with three
					// stages per map: stage 5 on map 2 gives 5 - (2 - 1) * 3 = 2.
					int cur = (int)buildingStage - (((int)Singleton<MapController>.instance.currentMap.mapID - 1) * 3);
					bossScript.SetUpBossLWF(cur, i);
					mapBossScripts[i] = bossScript;
				} else
					mapBossScripts[i] = null;
			}
		}
		
		// The background becomes a child of the button, so it bobs with it.
		GameObject Information = Singleton<MapController>.instance.GetMapBuildingButtonBG();
		if(Information != null) {
			Information.transform.parent = mapButton.gameObject.transform;
			Information.transform.localPosition = new Vector3(0,-.014f,0);
			
			// stageInfo may be null here, as the check above allowed.
			if(stageInfo != null)
				Utils.ChangeSprite(stageIconSprite,"StageIcon" + stageInfo.stageID.ToString());
		}
	}

	void MapButtonHandler() {
		// Buildings set to StageID.None ignore clicks; others open the panel from the building's
		// world position.
		if(buildingStage != StageID.None) {
			Singleton<PanelModel>.instance.CreateMapBuildingInfoPanel(transform.position, buildingStage);
		}
	}
	
	void XPUpdatedHandler(int level, int xp, int iLevelUpXP, bool hasLevelUp){
		// Only a level-up triggers the retry; slots that already hold a boss are skipped, so none
		// is created twice.
		if(hasLevelUp) {
			StageInfo stageInfo = Singleton<StageModel>.instance.GetStageInfo(buildingStage);
			if(stageInfo != null && stageInfo.bosses != null) {
				for(int i = 0; i < stageInfo.bosses.Length && i < bossPositions.Length; i ++) {
					if(mapBossScripts[i] == null) {
						MapBossScript bossScript = Singleton<MapController>.instance.CreateMapBoss(stageInfo.bosses[i], buildingStage, bossPositions[i]);
						if(bossScript != null){
							int cur = (int)buildingStage - (((int)Singleton<MapController>.instance.currentMap.mapID - 1) * 3);
							bossScript.SetUpBossLWF(cur, i);
							mapBossScripts[i] = bossScript;
						}
					}
				}
			}
		}
	}
	
	void GotNewWeaponHandler (WeaponID iWeapon) {
		StageInfo stageInfo = Singleton<StageModel>.instance.GetStageInfo(buildingStage);
		if(stageInfo != null && stageInfo.bosses != null) {
			for(int i = 0; i < stageInfo.bosses.Length && i < bossPositions.Length; i ++) {
				// Same retry as the XP handler, run on every new weapon regardless of which one.
				if(mapBossScripts[i] == null) {
					MapBossScript bossScript = Singleton<MapController>.instance.CreateMapBoss(stageInfo.bosses[i], buildingStage, bossPositions[i]);
					if(bossScript != null){
						int cur = (int)buildingStage - (((int)Singleton<MapController>.instance.currentMap.mapID - 1) * 3);
						bossScript.SetUpBossLWF(cur, i);
						mapBossScripts[i] = bossScript;
					}
				}
			}
		}
	}
	
	float yOffsetTimer = 0;
	float initY;
	float sinMultiplier = 5;
	float yOffsetAmount = .1f;
	void Update() {
		Vector3 newPosition = mapButton.gameObject.transform.localPosition;
		yOffsetTimer += Time.deltaTime;
		float sin = Mathf.Sin(yOffsetTimer*sinMultiplier);
		
		// The button moves up to 0.1 above and below initY; at 5 radians per second one full cycle
		// takes about 1.26 seconds.
		newPosition.y = yOffsetAmount*sin + initY;
		mapButton.gameObject.transform.localPosition = newPosition;
	}	
	
	void OnDestroy() {
		Singleton<GameController>.instance.XPUpdatedDelegate -= this.XPUpdatedHandler;
		Singleton<WeaponModel>.instance.gotNewWeaponDelegate -= this.GotNewWeaponHandler;
		// mapBossScripts is null if Start found no stage info, in which case this loop is skipped.
		for(int i = 0; mapBossScripts != null && i < mapBossScripts.Length; i++) {
			if(mapBossScripts[i] != null) {
				// Destroy on the component removes the MapBossScript, not the GameObject it sits
				// on.
				Destroy(mapBossScripts[i]);
			}
			mapBossScripts[i] = null;
		}
		stageIconSprite = null;
		// Also clears PanelModel's mapBuildingPanelPrefab reference.
		Singleton<PanelModel>.instance.mapBuildingPanelPrefab = null;
	}
}
