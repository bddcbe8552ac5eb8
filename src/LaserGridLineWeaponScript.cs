/*
 * A laser beam between two grid bases: a two-point LineRenderer for looks, plus a capsule trigger
 * along the same segment that damages any body part it touches.
 */
using UnityEngine;

public class LaserGridLineWeaponScript : WeaponScript
{
	private LineRenderer line;

	private CapsuleCollider capsule;

	public float LineWidth;

	private bool isInit;

	public GameObject bloodPrefab;

	protected override void Awake()
	{
		// SetLinePositions can run before Unity calls Awake, so this flag makes the setup run
		// once, whichever comes first.
		if (!isInit)
		{
			isInit = true;
			InitWeapon(0);
			line = GetComponent<LineRenderer>();
			capsule = GetComponent<CapsuleCollider>();
			capsule.radius = LineWidth / 2f;
			capsule.center = Vector3.zero;
			// Axis 2 is local Z, which the LookAt below aligns with the segment, and the height is
			// set to its length.
			capsule.direction = 2;
			base.Awake();
		}
	}

	private void Update()
	{
		// PingPong gives 0 to 0.25 and the random part 0.45 to 0.75, so the width ranges from 0.45
		// to 1.0.
		float width = Mathf.PingPong(Time.time, 0.25f) + 0.75f * Random.Range(0.6f, 1f);
		line.SetWidth(width, width);
	}

	public void SetLinePositions(Vector3 startPosition, Vector3 endPosition)
	{
		if (!isInit)
		{
			Awake();
		}
		line.SetPosition(0, startPosition);
		line.SetPosition(1, endPosition);
		capsule.transform.position = startPosition + (endPosition - startPosition) / 2f;
		capsule.transform.LookAt(startPosition);
		capsule.height = (endPosition - startPosition).magnitude;
	}

	private void OnTriggerEnter(Collider collision)
	{
		if (collision.gameObject.tag == GameConstants.TAG_BODY_PART)
		{
			BodyPart bodyPart = collision.GetComponent<Collider>().GetComponent<BodyPart>();
			AttackBoss(bodyPart, bodyPart.transform.position);
		}
	}

	protected override void SendBossDamage(BodyPart bodyPart, float coinMultiplier, float damageMultiplier, BossActionStateID actionState)
	{
		// Roughly 40% of hits electrocute.
		if (Random.value > 0.6f)
		{
			actionState = BossActionStateID.Electrocute;
		}
		Object.Instantiate(bloodPrefab, bodyPart.transform.position, Quaternion.identity);
		base.SendBossDamage(bodyPart, coinMultiplier, damageMultiplier, actionState);
	}
}
