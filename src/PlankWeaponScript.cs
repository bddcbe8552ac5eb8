/*
 * Melee plank that breaks apart as it damages the boss. Every hitsPerPiece hits, one piece is
 * hidden, an explosion effect is spawned carrying the weapon's customization, and both the plank
 * and wall colliders shrink by 2 on y. One more round of hits after the last piece destroys the
 * plank.
 */
using UnityEngine;

public class PlankWeaponScript : MeleeWeaponScript {

	public GameObject[] pieces;
	public GameObject explosionPS;
	public int hitsPerPiece = 4;
	public BoxCollider wallCollider;

	private int totalPieces = 4;
	private int currentPieces;
	private int hitsLeft;
	private BoxCollider boxCollider;

	protected override void Awake() {
		base.Awake();
		
		boxCollider = GetComponent<BoxCollider>();
		hitsLeft = hitsPerPiece;
		currentPieces = totalPieces;
	}

	void Start () {
	
	}

	protected override void SendBossDamage(BodyPart bodyPart, float coinMultiplier, float damageMultiplier, BossActionStateID actionState) {
		base.SendBossDamage(bodyPart, coinMultiplier, damageMultiplier, actionState);

		hitsLeft--;
		// piece explodes and removed
		if (hitsLeft <= 0) {
			// With 4 pieces and 4 hits per piece, pieces 3, 2, 1 and 0 are hidden at hits 4, 8, 12
			// and 16. At hit 20, currentPieces reaches -1 and the object is destroyed.
			currentPieces--;

			if (currentPieces < 0) {
				GameObject newEffects = Instantiate(explosionPS, transform.position, Quaternion.identity) as GameObject;
				//set effects
				if(currentCustomization != WeaponCustomizationID.None)
				{
					WeaponCustomizationSprite effect = newEffects.GetComponent<WeaponCustomizationSprite>();
					effect.SetCustomization (currentCustomization);
				}
				Destroy(gameObject);
			} else {
				pieces[currentPieces].SetActive(false);
				GameObject newEffects = Instantiate(explosionPS, transform.position, Quaternion.identity) as GameObject;
				//set effects
				if(currentCustomization != WeaponCustomizationID.None)
				{
					WeaponCustomizationSprite effect = newEffects.GetComponent<WeaponCustomizationSprite>();
					effect.SetCustomization (currentCustomization);
				}
				hitsLeft = hitsPerPiece;
				
				Vector3 newSize = boxCollider.size;
				newSize.y -= 2;
				boxCollider.size = newSize;
				wallCollider.size = newSize;
			}
		}
	}
}
