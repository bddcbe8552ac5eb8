/*
 * The tip of the magic wand. When it touches a boss body part, at most once per level-dependent
 * cooldown, it swaps a random customization on the local boss if the boss is alive. It then plays
 * a twinkle and a short-lived particle effect, and forwards the hit to the wand's melee script.
 */
using System;
using UnityEngine;

public class MagicWandTipScript : MonoBehaviour
{
	public MeleeWeaponScript weapon;

	/// <summary>
	/// Seconds between effective touches, indexed by weapon level: 5 s at level 0 and 3 s at level
	/// 1.
	/// </summary>
	public float[] customizationCooldown = new float[2] { 5f, 3f };

	private float lastTouchTime;

	public GameObject touchPS;

	private WeaponLevel weaponLevel;

	private MagicWandMeleeWeaponScript weaponScript;

	public AudioClip twinkleSound;

	private void Start()
	{
		weaponScript = GetComponentInParent<MagicWandMeleeWeaponScript>();
		// Read once at Start, so a later level change on the wand is not seen here.
		weaponLevel = (WeaponLevel)weaponScript.weaponLevel;
	}

	protected void OnCollisionEnter(Collision collision)
	{
		if (!(collision.gameObject.tag == GameConstants.TAG_BODY_PART) || !(Time.time > lastTouchTime + customizationCooldown[(int)weaponLevel]))
		{
			return;
		}
		lastTouchTime = Time.time;
		BossScript localBoss = Singleton<BossController>.instance.GetLocalBoss();
		if (!localBoss.bossDead)
		{
			BossCustomizationCategory bossCustomizationCategory;
			// Random.Range with ints excludes 10, giving categories 1 to 9; the loop rerolls until
			// it lands outside Beard, Eye, Mouth and Nose.
			for (bossCustomizationCategory = (BossCustomizationCategory)UnityEngine.Random.Range(1, 10); bossCustomizationCategory == BossCustomizationCategory.Beard || bossCustomizationCategory == BossCustomizationCategory.Eye || bossCustomizationCategory == BossCustomizationCategory.Mouth || bossCustomizationCategory == BossCustomizationCategory.Nose; bossCustomizationCategory = (BossCustomizationCategory)UnityEngine.Random.Range(1, 10))
			{
			}
			int iCustomizationID = 1;
			switch (bossCustomizationCategory)
			{
			case BossCustomizationCategory.Clothes:
				// The upper bound is the member count and is exclusive, so IDs run from 1 to count
				// minus 1 and ID 0 is never picked.
				iCustomizationID = UnityEngine.Random.Range(1, Enum.GetNames(typeof(ClothingID)).Length);
				break;
			case BossCustomizationCategory.Glasses:
				iCustomizationID = UnityEngine.Random.Range(1, Enum.GetNames(typeof(GlassesID)).Length);
				break;
			case BossCustomizationCategory.Hair:
				iCustomizationID = UnityEngine.Random.Range(1, Enum.GetNames(typeof(HairID)).Length);
				break;
			case BossCustomizationCategory.Hat:
				iCustomizationID = UnityEngine.Random.Range(1, Enum.GetNames(typeof(HatID)).Length);
				break;
			case BossCustomizationCategory.Shoe:
				iCustomizationID = UnityEngine.Random.Range(1, Enum.GetNames(typeof(ShoeID)).Length);
				break;
			case BossCustomizationCategory.Skin:
				iCustomizationID = UnityEngine.Random.Range(1, Enum.GetNames(typeof(SkinID)).Length);
				break;
			}
			if (bossCustomizationCategory != BossCustomizationCategory.Nose)
			{
				localBoss.SwitchCustomization(bossCustomizationCategory, iCustomizationID, true);
			}
		}
		AudioController.instance.PlaySound(twinkleSound, null, 1f);
		if (touchPS != null)
		{
			GameObject touchEffect = UnityEngine.Object.Instantiate(touchPS, base.transform.position, Quaternion.identity);
			AutoDestroyObject autoDestroyObject = touchEffect.AddComponent<AutoDestroyObject>();
			// The effect removes itself after 3 s.
			autoDestroyObject.destroyTime = 3f;
			autoDestroyObject.ResetDestroyTimer();
		}
		weaponScript.AttackBossExternal(collision.gameObject.GetComponent<BodyPart>(), base.transform.position);
	}
}
