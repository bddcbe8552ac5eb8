/*
 * Diarrhea projectile: with its sprite renderer disabled it turns into a puddle on the bottom wall
 * and does nothing on other hits, while with the renderer enabled it uses the base collision. Boss
 * hits sometimes make the boss puke.
 */
using UnityEngine;

public class DiarrheaGunWeaponScript : WeaponScript
{
	public GameObject pooPuddlePrefab;
	public tk2dSprite sprite;

	protected override void OnCollisionEnter(Collision collision)
	{
		bool canDestroyWallScript = sprite.gameObject.GetComponent<Renderer>().enabled;
		if (collision.collider.tag.Equals(GameConstants.TAG_WALL) && !canDestroyWallScript)
		{
			WallScript wallScript = collision.collider.GetComponent<WallScript>();

			if (wallScript != null && wallScript.wallId == WallID.Bottom) {
				Debug.Log("Spawn puddle");

				GameObject doodySplat = Instantiate(pooPuddlePrefab, this.transform.position, Quaternion.identity) as GameObject;
				if(doodySplat != null)
				{
					BoxCollider boxCollider = wallScript.gameObject.GetComponent<BoxCollider>();
					// Places the puddle on the wall's top surface: the wall's centre y plus the
					// box's half-height.
					float yPosition = wallScript.gameObject.transform.position.y + boxCollider.extents.y;

					doodySplat.transform.position = new Vector3(doodySplat.transform.position.x, yPosition, 0.05f);
				}
			}
		} else if(canDestroyWallScript){
			base.OnCollisionEnter(collision);
		}
	}

	protected override bool AttackBoss(BodyPart bodyPart, Vector3 position) {
		// About a 10% chance; the puke effect sits 0.8 units down the head's local axis and 0.1
		// toward the camera, and is parented so it follows the head.
		if (Random.value > 0.9f) {
			BossScript bossScript = bodyPart.bossScript;

			if(!bossScript.bossDead){
				bossScript.PlayExpression(BossExpression.Puke, 3.0f, BossSound.Puke,true);

				GameObject vomitSplat = Instantiate(Resources.Load("Boss/BossPukePS") as GameObject, bossScript.head.transform.position + 0.1f * Vector3.back + bossScript.head.transform.rotation * (0.8f * Vector3.down), bossScript.head.transform.rotation);

				vomitSplat.transform.parent = bossScript.head.transform;
			}
		}

		return base.AttackBoss(bodyPart, position);
	}
}
