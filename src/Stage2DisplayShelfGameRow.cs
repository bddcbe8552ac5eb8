/*
 * A shelf row that loses health from collisions and detonations. Once health drops below zero, it
 * swaps to its unstacked sprite and has the parent feature throw boxes. After 25 seconds it fades
 * back to stacked over 5 seconds with fresh health. While disrupted, it ignores all damage.
 */
using UnityEngine;
using System.Collections;

public class Stage2DisplayShelfGameRow : DetonatableObject {

	public Stage2DisplayShelfFeature parentFeature;
	public tk2dSprite rowSpriteStacked;
	public tk2dSprite rowSpriteUnstacked;

	public bool disrupted {get; private set;}

	public float health {get; private set;}

	public int shelfLevel;

	public bool onRight;

	protected override void Awake () {
		disrupted = false;
		// Integer range, so health starts between 150 and 299.
		health = UnityEngine.Random.Range (150, 300);

		rowSpriteUnstacked.gameObject.SetActive (false);
	}

	void AddDamage (float damage) {
		if (disrupted) {
			return;
		}

		// Left rows take triple damage and right rows half. A 35-point detonation costs 105 on the
		// left and 17.5 on the right.
		if (onRight == false) {
			damage = damage * 3f;
		} else {
			damage = damage * 0.5f;
		}

		health -= damage;

		// Strictly below zero; health of exactly 0 keeps the row standing.
		if (health < 0) {
			DisruptShelf ();
		}
	}

	void DisruptShelf () {
		AudioController.instance.PlaySound (SoundEnum.Shuffle0,this.gameObject, 1f);

		disrupted = true;

		rowSpriteUnstacked.gameObject.SetActive (true);
		rowSpriteStacked.gameObject.SetActive (false);

		parentFeature.ThrowBox (this);

		StartCoroutine (RestackShelf ());
	}

	IEnumerator RestackShelf () {
		yield return new WaitForSeconds (25f);

		float time = 5f;
		float timer = 0f;

		rowSpriteStacked.gameObject.SetActive(true);

		// Stacked alpha rises as timer/5 while unstacked falls as 1 - timer/5. At 2.5 s both are
		// at 0.5.
		while (timer < time) {
			float percent = timer / time;

			rowSpriteStacked.color = new Color(1f, 1f, 1f, percent);
			rowSpriteUnstacked.color = new Color(1f, 1f, 1f, 1f - percent);

			timer += Time.deltaTime;

			yield return null;
		}

		rowSpriteUnstacked.color = Color.white;
		rowSpriteUnstacked.gameObject.SetActive (false);

		disrupted = false;
		health = UnityEngine.Random.Range (150, 300);
	}

	void OnCollisionEnter (Collision collision) {
		// Collision damage equals the relative impact speed before the side multiplier.
		AddDamage (collision.relativeVelocity.magnitude);
	}

	public override void Detonate (WeaponScript detonater) {
		float objectDamage = 35;

		AddDamage (objectDamage);
	}
}
