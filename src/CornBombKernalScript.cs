/*
 * Kernel thrown from a corn bomb. Half start with the alternate sprite. When one explodes, it
 * becomes a random popcorn sprite with a new collider size and a 20-second destroy timer.
 */
using UnityEngine;

public class CornBombKernalScript : GrenadeWeaponScript {
	
	public tk2dSprite sprite;
	public string[] popcornSpriteNames;
	
	protected override void Awake () {
		base.Awake ();
		if (Random.value < 0.5f) {
            sprite.SetSprite("CornBombKernal2");
		}
	}
	
	public override GameObject DoExplosion() {
        Debug.Log("Explode");
		sprite.SetSprite(popcornSpriteNames[Random.Range(0, popcornSpriteNames.Length)]);
		GetComponent<BoxCollider>().size = new Vector3(0.62f, 0.51f, 1f);
		ResetDestroyTimer(20f);
		return base.DoExplosion ();
	}
}
