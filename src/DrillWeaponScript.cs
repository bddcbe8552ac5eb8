/*
 * Held drill that flips its bit sprite every 0.1 s while attacking. When it touches a body part it
 * welds to it with a FixedJoint, and the DrillIn coroutine moves the joint through jointSpots,
 * damaging the boss at each one. Releasing the touch stops the drilling, removes the joint and
 * allows attaching again.
 */
using UnityEngine;
using System.Collections;

public class DrillWeaponScript : HeldWeaponScript
{
	public tk2dSprite bit;
	public GameObject joint;
	public Transform[] jointSpots;
	FixedJoint currentFixedJoint;
	bool canAttach = true;
	bool bit1 = true;

	protected override void StartAttack()
	{
		base.StartAttack();
		// Starts alternating the bit sprite at once, then every 0.1 s.
		InvokeRepeating( "BitSwitch", 0f, 0.1f );
	}

	void BitSwitch()
	{
		if ( bit1 )
		{
			Utils.ChangeSprite( bit, "DrillBit2" );
		}
		else
		{
			Utils.ChangeSprite( bit, "DrillBit1" );
		}
		bit1 = !bit1;
	}

	protected void OnTriggerEnter( Collider iCollider )
	{
		// Only one body part at a time: a new joint needs canAttach and no existing joint.
		if ( iCollider.gameObject.tag == GameConstants.TAG_BODY_PART && canAttach && currentFixedJoint == null )
		{
			canAttach = false;
			currentFixedJoint = joint.AddComponent<FixedJoint>();
			currentFixedJoint.connectedBody = iCollider.attachedRigidbody;

			joint.transform.localPosition = jointSpots[0].localPosition;
			BodyPart bodyPart = iCollider.GetComponent<BodyPart>();
			// The coroutine is started by name so OnTouchEnded can stop it by the same name.
			StartCoroutine( "DrillIn", bodyPart );
		}
	}

	protected override void OnTouchEnded( TouchableObject touchedObject, int touchIndex, Vector3 position )
	{
		StopCoroutine( "DrillIn" );
		joint.transform.localPosition = jointSpots[0].localPosition;
		// destroy the joint when leaving
		if ( currentFixedJoint != null )
		{
			Destroy( currentFixedJoint );
			currentFixedJoint = null;
		}

		base.OnTouchEnded( touchedObject, touchIndex, position );

		// Attaching is re-enabled right away on release, without the 0.25 s pause that DrillIn
		// adds.
		canAttach = true;
	}

	/// <summary>
	/// Damage lands once per joint spot: at spot 0 at once, then at each later spot after a 0.5 s
	/// move, so three spots give three hits over 1 s.
	/// </summary>
	IEnumerator DrillIn( BodyPart iBodyPart )
	{
		AudioController.instance.PlaySound( collideBossSounds, this.gameObject, 1f );
		AttackBoss( iBodyPart, jointSpots[0].position );
		for ( int i = 1; i < jointSpots.Length; i++ )
		{
			Utils.MoveTo( joint, jointSpots[i].localPosition, 0.5f );
			yield return new WaitForSeconds( 0.5f );
			AudioController.instance.PlaySound( collideBossSounds, this.gameObject, 1f );
			AttackBoss( iBodyPart, jointSpots[i].position );
		}

		// destroy the joint when leaving
		if ( currentFixedJoint != null )
		{
			Destroy( currentFixedJoint );
			currentFixedJoint = null;
		}

		// The joint is moved back to the first spot so the next drilling starts from there.
		joint.transform.localPosition = jointSpots[0].localPosition;

		// After detaching, attaching stays blocked for another 0.25 s.
		yield return new WaitForSeconds( 0.25f );
		canAttach = true;
	}
}
