/*
 * Paint blob that flies an arc from launch point to target. It shrinks from a stretched sprite to
 * normal size, then attacks on arrival. Hitting a boss attaches a tinted splat to the body part,
 * hitting a wall leaves a stage splat, and recycling spawns a tinted explosion. InitializeColor
 * sets myColor, which every splat and explosion uses.
 */
using UnityEngine;
using System;

public class SplatoonGunWeaponScript : FPSWeaponScript {
	public GameObject explosionPrefab;
	public GameObject splashPrefab;

	protected float randomArc;
	
	protected Color randomColor;
	protected Color myColor;
	
	public tk2dSprite weaponSprite;
	
	private Vector3 spriteScale = new Vector3(0.5f, 3.0f, 1.0f);
	
	public void InitializeColor(Color color) {
		myColor = color;
		
		weaponSprite.color = myColor;
	}
	
	public override void LaunchWeapon(Vector3 launchPosition, Vector3 targetPosition) {
		Vector3 dirVector = targetPosition - launchPosition;

		dirVector.z = 0.0f;

		// Flight time is 0.4–0.6 s.
		travelTime = 0.5f + UnityEngine.Random.Range(-0.1f, 0.1f);

		base.LaunchWeapon(launchPosition, targetPosition);

		Quaternion newRot = Quaternion.LookRotation(targetPosition - launchPosition, Vector3.back);

		// Zeroing x and y keeps only the z and w components, leaving an in-plane turn toward the
		// target.
		newRot.x = 0;
		newRot.y = 0;
		
		// The blend toward that turn is 0.15 per unit of flat distance, capped at 1. A target 4
		// units away blends 0.6; targets 7 or more units away turn fully.
		weaponSprite.transform.localRotation = Quaternion.Lerp(weaponSprite.transform.localRotation, newRot, Mathf.Min(dirVector.magnitude * 0.15f, 1.0f));

		// Peak arc height is 1–2 units.
		randomArc = UnityEngine.Random.Range(1.0f, 2.0f);
	}
	
	protected override void Update() {
		if(startTime > 0.0f) {
			// timeScale runs from 0 at launch to 1 at endTime. sin(t·π) lifts the blob by the full
			// randomArc at t = 0.5, while sin(t·π/2) eases the scale changes.
			float timeScale = (Time.time - startTime) / (endTime - startTime);
			
			Vector3 lerpVal = Vector3.Lerp(launchPosition, targetPosition, timeScale);
			
			lerpVal.y += Mathf.Sin(timeScale * Mathf.PI) * randomArc;
			
			lerpVal.z = (weaponInFrontOfBoss ? -0.5f : 0.1f);
			
			transform.position = lerpVal;
			
			transform.localScale = Vector3.Lerp(
				Vector3.one,
				Vector3.one * endScale,
				Mathf.Sin(timeScale * Mathf.PI * 0.5f));

			weaponSprite.scale = Vector3.Lerp(
				spriteScale,
				Vector3.one,
				Mathf.Sin(timeScale * Mathf.PI * 0.5f));
			
			// Clearing startTime stops the flight, so DoAttack runs once.
			if(Time.time >= endTime) {
				startTime = 0.0f;
				
				DoAttack();
			}
		}
	}
	
	protected override bool AttackBoss(BodyPart bodyPart, Vector3 position) {
		bool gotAttack = base.AttackBoss(bodyPart, position);
		
		if (gotAttack) {
			// The splat gets a random spin, a scale of 0.3–0.6 and the blob's colour, and is
			// attached to the part that was hit.
			GameObject splatGO = Singleton<StageController>.instance.CreateManagedPS(splashPrefab, position, Quaternion.Euler(Vector3.forward * UnityEngine.Random.Range(-360.0f, 360.0f)));
			splatGO.transform.localScale = Vector3.one * UnityEngine.Random.Range(0.3f, 0.6f);
			splatGO.GetComponent<tk2dSprite>().color = myColor;

			bodyPart.AttachGameObject(splatGO, true);
			
			// On the head, a splat within a 2×2 square around the head's position is destroyed
			// right after being attached.
			if (bodyPart.name == "head") {
				if (bodyPart.transform.position.x + 1.0f > position.x && 
					bodyPart.transform.position.x - 1.0f < position.x &&
					bodyPart.transform.position.y + 1.0f > position.y &&
					bodyPart.transform.position.y - 1.0f < position.y) {
					Destroy(splatGO);
				}
			}
		}

		return gotAttack;
	}
	
	protected override bool CollideWall(Collider wall, Vector3 position) {
		bool gotCollide = base.CollideWall(wall, position);
		
		if (gotCollide) {
			GameObject splatGO = Singleton<StageController>.instance.currentStage.CreateSplatObject(splashPrefab, position, Quaternion.Euler(Vector3.forward * UnityEngine.Random.Range(-360.0f, 360.0f)), true);
			
			// The stage may return no splat, so tinting is skipped then.
			if (splatGO != null) {
				splatGO.GetComponent<tk2dSprite>().color = myColor;
			}
		}
		
		return gotCollide;
	}

	protected override void OnRecycle() {
		GameObject explosion = (GameObject)Instantiate(explosionPrefab, transform.position, Quaternion.identity);

		explosion.GetComponent<ParticleSystem>().startColor = myColor;

		base.OnRecycle();
	}
}
