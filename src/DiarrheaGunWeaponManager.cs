/*
 * Places a toilet gun at the touch, aims it at the nearest boss head and, after a shake and a
 * flush, pours particles while the touch is held. Began sets position, facing and the charge
 * coroutine; Moved re-aims from the recoil origin; Ended stops coroutines, audio and particles and
 * parks the gun off screen. A shot fires in any phase once coolDownTimer has reached zero.
 */
using UnityEngine;
using System.Collections;

public class DiarrheaGunWeaponManager : GunWeaponManager
{
	public float minTimePoop = 1;
	public float maxTimePoop = 2;
	public GameObject lid;
	public ParticleSystem diarrheaPs;
	public ParticleSystem cardPS;
	public GameObject rotContainer;

	private AudioSource splatterAudio;
	
	protected override void OnDestroy() {
		base.OnDestroy();
		if(splatterAudio != null){
			Destroy(splatterAudio);
		}
	}

	public override void TouchAction(TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 position){
		if(touchType == TouchType.Began){
			// The first shot waits one second longer than later ones: 2 to 3 s with the defaults
			// against 1 to 2 s.
			coolDownTimer = Random.Range(minTimePoop+1,maxTimePoop+1);
			lid.transform.localEulerAngles = Vector3.zero;

			Vector3 aimPos = position;
			aimPos.z = 0;
			
			Vector3 aimVector = Vector3.zero;

			BossScript closestBoss = BossController.instance.GetClosestBoss(aimPos);
			
			if(closestBoss != null){
				aimVector = closestBoss.head.transform.position - aimPos;
				aimVector = aimVector.normalized;
				aimVector.z = 0;
			}
			
			aimPos.z = (weaponInFrontOfBoss) ? -0.5f : 0.1f;
			this.transform.position = aimPos + aimVector*touchDistanceOffset;
			RotateLauncher(aimVector);
			
			if(closestBoss != null){
				// Flips the x scale so the gun faces the boss's side.
				if(closestBoss.head.transform.position.x > this.transform.position.x){
					flipScale = 1;
				}else{
					flipScale = -1; 
				}
				
				Vector3 scale = this.transform.localScale;
				scale.x = flipScale*Mathf.Abs(scale.x);
				
				transform.localScale = scale;
			}
			
			autoFireTimer = coolDownInitialAutoFire;
			
			recoilOrigin = transform.position;

			StartCoroutine("ChargeDaPooPoo");
		} else if(touchType == TouchType.Moved){
			Vector3 aimPos = position;
			aimPos.z = recoilOrigin.z;
			
			// Aim points from the current touch back to the recoil origin.
			Vector3 aimVector = recoilOrigin - aimPos;
			aimVector.z=0;
			
			RotateLauncher(aimVector);
			
			if(recoilStart > 0){
				AnimateRecoil(-aimVector);
			}
			
			if(shellCoverStart > 0){
				AnimateShellCover();
			}
		} else if(touchType == TouchType.Ended){
			StopCoroutine("ChargeDaPooPoo");
			StopCoroutine("FlapLid");
			if(splatterAudio != null){
				Destroy(splatterAudio);
			}
			lid.transform.localEulerAngles = Vector3.zero;
			diarrheaPs.Stop(true);
			cardPS.Stop(true);
		}
		
		if(coolDownTimer <= 0){
			coolDownTimer = Random.Range(minTimePoop,maxTimePoop);
			// Shots travel from the touch toward the gun's position.
			Vector3 aimVector = this.transform.position - position;
			aimVector.z = 0;
			aimVector = aimVector.normalized;
			
			FireGun(aimVector, true);
		}
		
		// This runs after the fire check, so an Ended touch can still fire once before the gun
		// moves off screen.
		if(touchType == TouchType.Ended){
			transform.position = GameConstants.POS_OFF_SCREEN;
			recoilStart = -1;
			shellCoverStart = -1;
		}
	}
	
	protected override WeaponScript FireGun(Vector3 aimVector, bool isAutoFire){
		// Half the time an extra projectile is fired with its WeaponSprite renderer hidden; a
		// normal projectile is fired and returned in every case.
		if(Random.value > 0.5f){
			WeaponScript weaponScript = base.FireGun(aimVector, isAutoFire);
			weaponScript.transform.Find("WeaponSprite").GetComponent<Renderer>().enabled = false;
		}
		return base.FireGun(aimVector, isAutoFire);
	}

	private IEnumerator ChargeDaPooPoo(){
		yield return new WaitForSeconds(0.3f);
		
		Utils.Shake(rotContainer,3f*Vector3.forward,15f,0.65f,0f);
		AudioController.instance.PlaySound(SoundEnum.Shaking,0.7f);
		yield return new WaitForSeconds(0.65f);
		
		AudioController.instance.PlaySound(SoundEnum.ToiletFlush);
		splatterAudio = AudioController.instance.PlaySound(SoundEnum.SplatterLoop);
		splatterAudio.loop = true;
		StartCoroutine("FlapLid");
		// Card particles and the royal flush objective need 10 or more poker cards on the boss
		// when the pour starts.
		if (PokerCardWeaponScript.numCardsAttachedToBoss >= 10) {
			cardPS.Play(true);
			ObjectiveController.instance.TryAndAddProgress(ObjectiveID.objRoyalFlush, 1);
		}
		diarrheaPs.Play(true);
	}

	private IEnumerator FlapLid(){
		Utils.RotateTo(lid, Vector3.forward*90, 0.1f);
		yield return new WaitForSeconds(0.1f);
		// Loops until the Ended branch stops it by name, which works because it was also started
		// by name.
		while(true){
			Utils.RotateTo(lid, Vector3.forward*75, 0.2f);
			yield return new WaitForSeconds(0.2f);
			Utils.RotateTo(lid, Vector3.forward*90, 0.08f);
			yield return new WaitForSeconds(0.08f);
		}
	}
}
