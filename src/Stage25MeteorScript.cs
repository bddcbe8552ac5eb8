/*
 * A meteor that moves in a straight line once Init gives it a target, at moveSpeed units per
 * second in the xy plane. It is removed below y -10. Hitting a boss body part burns that part for
 * 5 damage. On that hit, or on reaching the bottom wall, it explodes and is removed when explodePS
 * is set.
 */
using UnityEngine;

public class Stage25MeteorScript : MonoBehaviour {

	private Vector3 moveTowards = Vector3.zero;
	private Vector3 curPos = Vector3.zero;
	public float moveSpeed = 1f;

	private bool enabled = false;

	public GameObject explodePS;

	void Start () {
		// Calling Init right after Instantiate runs before Start, and Start runs before the first
		// Update, so curPos starts at the spawn point.
		curPos = this.transform.position;
	}

	public void Init(Vector3 towards)
	{
		// Only the direction is kept; speed comes from moveSpeed, and Update ignores z.
		moveTowards = (towards - transform.position).normalized;
		this.enabled = true;
	}

	// Update is called once per frame
	void Update () {
		if (enabled) {
			curPos.x += moveTowards.x * Time.deltaTime * moveSpeed;
			curPos.y += moveTowards.y * Time.deltaTime * moveSpeed;

			this.transform.position = curPos;
		}

		// Checked even when the meteor isn't moving.
		if (curPos.y <= -10) {
			Destroy(this.gameObject);
		}
	}

	void OnTriggerEnter(Collider collider) {
		if (collider.tag.Equals (GameConstants.TAG_BODY_PART)) {
			BodyPart part = collider.GetComponent<BodyPart>();
			part.bossScript.AttackBoss(5f, 0, WoundID.Burn, WeaponID.None, part, BossActionStateID.Ouch);

			if (explodePS != null) {
				Instantiate(explodePS, this.transform.position, Quaternion.identity);
				AudioController.instance.PlaySound(SoundEnum.Explosion6);
				Destroy(this.gameObject);
			}
		} else if (collider.tag.Equals (GameConstants.TAG_WALL)) {
			WallScript wall = collider.GetComponent<WallScript>();
			if (wall.wallId == WallID.Bottom) {
				if (explodePS != null) {
					Instantiate(explodePS, this.transform.position, Quaternion.identity);
					AudioController.instance.PlaySound(SoundEnum.Explosion6);
					Destroy(this.gameObject);
				}
			}
		}
	}

}
