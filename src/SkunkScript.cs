/*
 * Every minTimeBetween to maxTimeBetween seconds, one random skunk jumps in and releases a gas
 * particle effect at its rear. Every boss then plays a three-second puke expression, and the skunk
 * jumps out again. skunkButts is indexed in step with skunkLWFs.
 */
using UnityEngine;
using System.Collections;

public class SkunkScript : MonoBehaviour {
	public LWFSprite[] skunkLWFs;
	public Transform[] skunkButts;
	
	public GameObject fartPS;

	public float minTimeBetween;
	public float maxTimeBetween;
	
	void Start () {
		foreach (LWFSprite skunkLWF in skunkLWFs) {
			skunkLWF.PlayAnimation("Start", LWFAnimationClipType.Stop, 0);
		}
		
		StartCoroutine("LoopSkunkAnimations");
	}
	
	void Destroy () {
		StopCoroutine("LoopSkunkAnimations");
	}
	
	private IEnumerator LoopSkunkAnimations() {
		while (true) {
			yield return new WaitForSeconds(Random.Range(minTimeBetween, maxTimeBetween));
			
			int skunkNum = Random.Range(0, skunkLWFs.Length);
			JumpIn(skunkLWFs[skunkNum]);
			
			// Gas appears 1.2 s after the jump-in, the bosses react 1 s later, and the skunk
			// leaves 2.2 s after that, which adds 4.4 s to each cycle.
			yield return new WaitForSeconds(1.2f);
						
			Vector3 buttPos = skunkButts[skunkNum].position;
			Vector3 gasDir = new Vector3(0, - 90f, 0);
			
			// Skunk 0 gets y rotation 90 and an offset to the left. The others keep -90 and get a
			// rightward offset, and indexes above 2 get no offset.
			switch (skunkNum) {
			case 0:
				gasDir.y = 90f;
				buttPos.x -= 0.9f;				
				buttPos.y -= 0.4f;
				break;
			case 1:
				buttPos.x += 1.1f;
				buttPos.y -= 0.3f;				
				break;
			case 2:
				buttPos.x += 0.8f;
				buttPos.y -= 0.4f;				
				break;
			}
			
			buttPos.z += 0.02f;
			
			Quaternion rot = Quaternion.identity;
			rot.eulerAngles = gasDir;
			
			Instantiate(fartPS, buttPos, rot);
			
			yield return new WaitForSeconds(1f);

			BossScript[] bossScripts = Singleton<BossController>.instance.GetAllBosses();
			
			foreach (BossScript bossScript in bossScripts) {
				bossScript.PlayExpression(BossExpression.Puke, 3.0f, BossSound.Puke);
			}
			
			yield return new WaitForSeconds(2.2f);
			
			JumpOut(skunkLWFs[skunkNum]);
		}
	}
	
	private void JumpIn(LWFSprite iLWF) {
		iLWF.PlayAnimation("Start", LWFAnimationClipType.PlayOnce, 0);
	}
	
	private void JumpOut(LWFSprite iLWF) {
		iLWF.PlayAnimation("End", LWFAnimationClipType.PlayOnce, 0);	
	}
}
