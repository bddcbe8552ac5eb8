/*
 * Runs an energy sword whose beam and hit box exist only while it is dragged. Start shrinks the
 * beam to nothing, caches the box collider's center, shifts a copy two units down and disables the
 * box. Drag start restores the box, grows the beam and tints it from beamColors. Drag end hides
 * both again. Hits count only during a drag, and level 1 can sometimes cut a head in half.
 */
using UnityEngine;

//------------------------------------------------------------------------
public class EnergySwordWeaponScript : MeleeWeaponScript
{
	public GameObject mainBeam;
	
	public Color[] beamColors;
	
	public AudioClip pickUpSound;
	
	private BoxCollider box;
	
	private tk2dSprite mainImage;
	
	private Vector3 centerT;
	
	private Vector3 centerF;
	
	//------------------------------------------------------------------------
	protected void Start()
	{
		Utils.ScaleTo(mainBeam, Vector3.zero, 0.01f);
		box = GetComponent<BoxCollider>();
		centerT = box.center;
		centerF = centerT;
		// centerF is the parked position, used together with the disabled box while the sword is
		// not held.
		centerF.y -= 2;
		box.center = centerF;
		box.enabled = false;
		mainImage = mainBeam.GetComponentInChildren<tk2dSprite>();
	}
	
	//------------------------------------------------------------------------
	protected override void OnDragBegan()
	{
		base.OnDragBegan();
		
		AudioController.instance.PlaySound(pickUpSound, this.gameObject, 1f);

		box.enabled = true;
		box.center = centerT;
		Utils.ScaleTo(mainBeam, Vector3.one, 0.5f);
		// Range's integer form excludes its maximum. With 5 colors, level 0 picks index 0 or 1 (5
		// / 2 = 2) and other levels pick 0 to 4. With a single color, 1 / 2 = 0 is raised back to
		// 1 so index 0 stays valid.
		int randomIndex = beamColors.Length;
		if(weaponLevel == 0) randomIndex /= 2;
		if(randomIndex == 0) randomIndex = 1;
		Color newColor = beamColors[UnityEngine.Random.Range(0, randomIndex)];
		mainImage.color = newColor;
	}
	
	//------------------------------------------------------------------------
	protected override void OnDragEnded()
	{
		base.OnDragEnded();
		
		box.center = centerF;
		box.enabled = false;
		Utils.ScaleTo(mainBeam, Vector3.zero, 0.5f);
	}
	
	//------------------------------------------------------------------------
	protected override bool AttackBoss(BodyPart bodyPart, Vector3 position)
	{
		if (isBeingDragged)
		{
			// At level 1, about one head hit in ten also cuts the boss in half at the head before
			// the normal damage is applied.
			if (weaponLevel == 1 && UnityEngine.Random.value < .1) {
				if(bodyPart.bodyPartType == BodyPartType.Head) {
					bodyPart.bossScript.CutInHalf(BodyPartType.Head, 5);
				}
			}
			return base.AttackBoss(bodyPart, position);
		}
		// Undragged contact does no damage.
		return false;
	}
}
