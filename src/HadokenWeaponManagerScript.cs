/*
 * Fires a hadoken projectile from just past one screen edge toward the other edge. The touch only
 * decides when to fire and supplies the row (y) the shot travels on.
 */
using UnityEngine;

public class HadokenWeaponManagerScript : WeaponManager 
{
	float screenwidth = 5;
	
	protected override void Awake()
	{
		base.Awake();
		// Half the visible width of the orthographic main camera plus one unit; for example, size
		// 5 at 16:9 gives 5 × 1.78 + 1 ≈ 9.9.
		screenwidth = Camera.main.orthographicSize * Camera.main.aspect + 1;
	}
	
	public override void TouchAction(TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 position)
	{
		bool fire = false;
		bool autoFire = false;
		if (touchType == TouchType.Began)
		{
			autoFireTimer = coolDownInitialAutoFire;
		}
		else if (touchType == TouchType.Moved)
		{
			if (canAutoFire && autoFireTimer <= 0f)
			{
				fire = true;
				autoFire = true;
			}
			
		}
		else if (touchType == TouchType.Ended)
		{	
			if (canSingleFire)
				fire = true;
		}
		
		if (fire && coolDownTimer <= 0f)
		{	
			position.x = screenwidth;
			bool flipped = false;
			
			BossScript closestboss = Singleton<BossController>.instance.GetClosestBoss(Vector3.zero);
			if (closestboss != null && closestboss.body != null)
			{
				Vector3 bosspos = closestboss.body.transform.position;
				// A boss right of centre makes the shot start on the left edge, and the flag tells
				// the projectile which way to travel.
				if (bosspos.x > 0)
				{
					flipped = true;
					position.x = position.x * -1;
				}
			}
			
			WeaponScript weaponScript = CreateWeapon(position, Quaternion.identity);
			if (weaponScript != null)
			{
				// reset cooldown
				coolDownTimer = autoFire ? coolDownAutoFire[weaponLevel] : coolDownClick[weaponLevel];
				
				HadokenWeaponScript hwscript = weaponScript.GetComponent<HadokenWeaponScript>();
				if (hwscript != null)
				{
					hwscript.FlipAndMove(flipped, screenwidth + 2);
				}
				
			}
		}	
	}
}
