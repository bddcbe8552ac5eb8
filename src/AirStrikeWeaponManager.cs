/*
 * Runs a tap-triggered air strike. When a touch ends and the cooldown has run out, SendPlane
 * launches a plane across the top of the screen, and Update moves it along a straight path timed
 * by that cooldown, dropping a set number of bombs at fixed fractions of the way. Each bomb is
 * created through CreateWeapon and given this manager, so its boss hits come back through
 * CheckObjective. Five hits since the last launch set objectiveCompleted, which is passed to every
 * later bomb.
 */
using UnityEngine;

public class AirStrikeWeaponManager : WeaponManager
{
	public GameObject fighterPlane;
	public Transform[] bombPositions;
	public int[] numBombs;
	public float attackDistance = 0.5f;
	public float startDropPercent = 0.2f;
	public float dropAdditionalPercent = 0.05f;

	Vector3 planePosition1;
	Vector3 planePosition2;
	float nextDropPercent = 0.2f;
	float bombsDroppped;
	float yDiff = 0.1f;
	float floorY;
	float coolDownMultiplier = 1.0f;
	int objectiveHitRequirement = 5;
	public AudioClip jetSound;
	bool planeFlying;
	bool planeAttacked;
	bool flyingRight;
	Vector3 fromPosition;
	Vector3 toPosition;
	int bossHitCount = 0;
	bool objectiveCompleted;

	protected override void Awake ()
	{
		base.Awake ();
		// This is the inverse of the click cooldown, so multiplying the remaining timer by it
		// gives the fraction of the flight still left.
		coolDownMultiplier = 1.0f / coolDownClick [weaponLevel];
		float cameraOrthoSize = Camera.main.orthographicSize;
		float cameraOrthoWidth = Camera.main.aspect * cameraOrthoSize;
		float posX = cameraOrthoWidth + 4.0f;
		float posY = cameraOrthoSize - 1.0f;
		if (GameModel.IsIPad ())
			posY -= 1.0f;
		planePosition1 = new Vector3 (-posX, posY, -0.5f);
		planePosition2 = new Vector3 (posX, posY, -0.5f);
		if (Singleton<StageController>.instance.currentStage != null) {
			BoxCollider wall = Singleton<StageController>.instance.currentStage.bottomWallGO.GetComponent<BoxCollider> ();
			if (wall != null) {
				floorY = wall.transform.position.y + wall.size.y / 2.0f;
			}
		}
	}

	public override void TouchAction (TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 position)
	{
		if(touchType == TouchType.Ended)
		{
			if(coolDownTimer <= 0 )
			{
				SendPlane();
                coolDownTimer = coolDownClick[weaponLevel];
			}
		}
	}

	void SendPlane()
	{
        AudioController.instance.PlayWeaponSound(jetSound, null, 1.0f);
		planeFlying = true;
		planeAttacked = false;
		nextDropPercent = startDropPercent;
		bombsDroppped = 0;
		bossHitCount = 0;
		// Target heights are spread evenly between floorY and -floorY. For example, floorY -4 with
		// 3 bombs gives yDiff 2, so the bombs stop at -2, 0 and 2.
		yDiff = -floorY*2 / (numBombs [weaponLevel]+1);
		if (Random.value < 0.5f) {
			fromPosition = planePosition1;
			toPosition = planePosition2;
			fighterPlane.transform.localScale = new Vector3 (1, 1, 1);
			flyingRight = true;
		} else {
			fromPosition = planePosition2;
			toPosition = planePosition1;
			fighterPlane.transform.localScale = new Vector3 (-1, 1, 1);
			flyingRight = false;
		}
	}
	
	// Update is called once per frame	
	protected override void Update ()
	{
		base.Update ();
		if (planeFlying) {
			// The timer is set to coolDownClick at launch, so this value is 0 at the start of the
			// flight and 1 when the timer reaches 0.
			float percentageJourney = 1.0f - coolDownTimer * coolDownMultiplier;
			fighterPlane.transform.position = Vector3.Lerp (fromPosition, toPosition, percentageJourney);
			if (coolDownTimer <= 0) {
				planeFlying = false;
			}
			// At most one bomb falls per frame. With start 0.2, step 0.05 and 3 bombs, drops
			// happen at 0.2, 0.25 and 0.3, and then planeAttacked blocks further drops.
			if (!planeAttacked && percentageJourney >= nextDropPercent) {
				DropBomb ();
				if (bombsDroppped < numBombs [weaponLevel]) {
					nextDropPercent += dropAdditionalPercent;
                } else {
                    planeAttacked = true;
                }
            }
		}
	}

	void DropBomb()
	{
		bombsDroppped++;
		float dropY = floorY + yDiff * bombsDroppped;
        WeaponScript weaponScript = CreateWeapon(bombPositions[0].position, Quaternion.identity);             				
        AirStrikeWeaponScript airStrikeScript = weaponScript.GetComponent<AirStrikeWeaponScript>();
        if (airStrikeScript != null)
        {
            airStrikeScript.SetManager(this);
			StartCoroutine(airStrikeScript.SetWeaponY (dropY, flyingRight, objectiveCompleted));
        }
	}

	public void CheckObjective()
	{
		// SendPlane resets this count at each launch. The fifth hit reports objective progress and
		// turns on objectiveCompleted for the bombs that follow.
		bossHitCount++;
		if (bossHitCount == objectiveHitRequirement) {
			bossHitCount = 0;
			objectiveCompleted = true;
			Singleton<ObjectiveController>.instance.TryAndAddProgress(ObjectiveID.objAirStrikeHit);
		}
	}
}
