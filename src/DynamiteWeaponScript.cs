/*
 * Dynamite with a chain of firecrackers that go off one at a time, last first, followed by the
 * stick itself. A LineRenderer fuse runs through fuseAttachments, and a spark at its tail slides
 * toward the next attachment as each countdown runs. InitWeapon schedules the first blast after
 * 2.5 s. Each DoExplosion with firecrackers left blows up the last one, shortens the fuse by one
 * point and schedules the next after explosionTime; with none left it blows up at the stick and
 * destroys it. fuseAttachments needs at least firecrackers.Count + 1 entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class DynamiteWeaponScript : GrenadeWeaponScript
{
	public List<GameObject> firecrackers;
	public LineRenderer fuse;
	public GameObject sparklesGO;
	public Transform[] fuseAttachments;

	private float initialExplosionTime = 2.5f;
	private float nextTime;
	private float nextTimer;
	private Vector3 sparkleOffset;

	protected override void Awake()
	{
		base.Awake();
		nextTime = initialExplosionTime;
		nextTimer = nextTime;
		// The spark sits at attachment[Count] plus (nextTimer / nextTime) × this offset, so it
		// slides from its start to the attachment as the timer runs down; half-way through it is
		// half the offset away.
		sparkleOffset = sparklesGO.transform.position - fuseAttachments[firecrackers.Count].position;
		// Fuse points 0..Count follow the attachments, and point Count + 1 follows the spark, 0.1
		// further along +z.
		fuse.SetPosition( 0, ( fuseAttachments[0] ).transform.position );
		for ( int i = 0; i < firecrackers.Count; i++ )
		{
			fuse.SetPosition( i + 1, ( fuseAttachments[i + 1] ).transform.position );
		}

		// Does one Update's worth of layout so the fuse is already in place before the first
		// frame.
		nextTimer -= Time.deltaTime;
		sparklesGO.transform.position = fuseAttachments[firecrackers.Count].position + ( nextTimer / nextTime ) * sparkleOffset;
		fuse.SetPosition( firecrackers.Count + 1, sparklesGO.transform.position + 0.1f * Vector3.forward );
	}

	protected override void Update()
	{
		base.Update();
		fuse.SetPosition( 0, ( fuseAttachments[0] ).transform.position );
		for ( int i = 0; i < firecrackers.Count; i++ )
		{
			fuse.SetPosition( i + 1, ( fuseAttachments[i + 1] ).transform.position );
		}

		nextTimer -= Time.deltaTime;
		sparklesGO.transform.position = fuseAttachments[firecrackers.Count].position + ( nextTimer / nextTime ) * sparkleOffset;
		fuse.SetPosition( firecrackers.Count + 1, sparklesGO.transform.position + 0.1f * Vector3.forward );
	}

	public override void InitWeapon( int weaponLevel )
	{
		base.InitWeapon( weaponLevel );
		// Cancelling first keeps re-initialising from stacking scheduled explosions.
		CancelInvoke( "DoExplosion" );
		Invoke( "DoExplosion", initialExplosionTime );
		if ( randomTorqueOnCreationMax != 0f )
		{
			Rigidbody r = GetComponent<Rigidbody>();
			if ( r != null )
			{
				r.AddTorque( 0f, 0f, Random.Range( -randomTorqueOnCreationMax, randomTorqueOnCreationMax ) );
			}
		}
	}

	public override GameObject DoExplosion()
	{
		CancelInvoke( "DoExplosion" );
		if ( firecrackers.Count > 0 )
		{
			GameObject go = firecrackers[firecrackers.Count - 1];
			GameObject prefab = grenadeExplosionPrefabs[weaponLevel];
			GameObject boom = DoExplosion( prefab, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, go.transform.position, explosionDamagesBoss, ForceMode.Force );
			// After removal the spark is measured from attachment [new Count], so it starts one
			// segment past the removed end and slides back toward that attachment.
			sparkleOffset = 2f * ( fuseAttachments[firecrackers.Count].position - fuseAttachments[firecrackers.Count - 1].position );
			// Count + 1 here equals the new Count + 2, matching the layout Update draws.
			fuse.SetVertexCount( firecrackers.Count + 1 );
			Destroy( go );
			Invoke( "DoExplosion", explosionTime );
			// The firecracker is removed from the list only after the positions that use the old
			// Count are worked out.
			firecrackers.RemoveAt( firecrackers.Count - 1 );
			nextTime = explosionTime;
			nextTimer = nextTime;
			return boom;
		}
		else
		{
			// final explosion
			GameObject prefab = grenadeExplosionPrefabs[weaponLevel];
			// Only the final blast sets destroyOnExplosion.
			destroyOnExplosion = true;
			return DoExplosion( prefab, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, transform.position, explosionDamagesBoss, ForceMode.Force );
		}
	}

	protected override void OnDestroy()
	{
		// Any firecrackers that have not gone off yet are destroyed along with the stick.
		foreach ( GameObject go in firecrackers )
		{
			if ( go != null )
			{
				Destroy( go );
			}
		}
		base.OnDestroy();
	}
}
