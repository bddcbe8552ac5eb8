/*
 * Animates an alien. While typing, Update swings the hand back and forth. On each boss death there
 * is an even chance it runs a head-tilting laugh with sound. Start shows the forward-facing head
 * and subscribes to the boss controller's death delegate, and Destroy stops the laugh and removes
 * that subscription.
 */
using UnityEngine;
using System.Collections;

public class AlienScript : MonoBehaviour {
	
	public GameObject head;
	public GameObject headForward;
	public GameObject headBack;
	public GameObject shoulder;
	public GameObject hand;
	
	private bool isTyping;
	
	/// <summary>
	/// Phase of the typing swing, kept in [0, 1] and advanced by frame time divided by typeCycle.
	/// </summary>
	private float currentSinPercent;
	private float typeCycle = 1f;
	private float typeDegree = 15f;
	
	private bool isLaughing;
	
	void Start()
	{
		LookForward();
		
		isTyping = true;
		
		Singleton<BossController>.instance.bossDeathDelegate += DeadBossHelper;
	}
	
	void Destroy(){
		StopCoroutine("Laugh");
		
		Singleton<BossController>.instance.bossDeathDelegate -= DeadBossHelper;
	}
	
	void Update()
	{
		float dt = Time.deltaTime;
		
		// With typeCycle 1 and typeDegree 15, a phase of 0.25 gives sin(90°) = 1, so the hand sits
		// at 15°. At a phase of 0.75 it sits at -15°.
		if(isTyping){
			currentSinPercent += dt/typeCycle;
			if(currentSinPercent > 1){
				currentSinPercent -= 1;
			}
			
			Quaternion handRot = Quaternion.identity;
			Vector3 eulerAngles = Vector3.zero;
			eulerAngles.z = Mathf.Sin(Mathf.Deg2Rad * (currentSinPercent*360)) * typeDegree;
			handRot.eulerAngles = eulerAngles;

			// This sets the world rotation, so any rotation inherited from a parent is replaced.
			hand.transform.rotation = handRot;
		}
 	}
 	
	void LookBack(){
		headForward.SetActive(false);
		headBack.SetActive(true);
	}
	
	void LookForward(){
		headBack.SetActive(false);
		headForward.SetActive(true);
	}
	
	IEnumerator Laugh(){
		// isLaughing keeps a second boss death from starting an overlapping laugh on the same
		// head.
		if(!isLaughing){
			isLaughing = true;
			
			Vector3 newRot = Vector3.zero;
			
			newRot.z = 25;
			Utils.RotateBy(head.gameObject, -newRot, 1f);
			yield return new WaitForSeconds(1f);
			
			AudioController.instance.PlaySound(SoundEnum.EvilLaugh1, null, 1f);
			
			newRot.z = 10;
			Utils.RotateBy(head.gameObject, newRot, 0.1f);
			yield return new WaitForSeconds(0.1f);
			Utils.RotateBy(head.gameObject, -newRot, 0.1f);
			yield return new WaitForSeconds(0.1f);

			Utils.RotateBy(head.gameObject, newRot, 0.1f);
			yield return new WaitForSeconds(0.1f);
			Utils.RotateBy(head.gameObject, -newRot, 0.1f);
			yield return new WaitForSeconds(0.1f);

			Utils.RotateBy(head.gameObject, newRot, 0.1f);
			yield return new WaitForSeconds(0.1f);
			Utils.RotateBy(head.gameObject, -newRot, 0.1f);
			yield return new WaitForSeconds(0.1f);
			
			newRot.z = 25;
			Utils.RotateBy(head.gameObject, newRot, 1f);
			yield return new WaitForSeconds(1f);

			// The head is snapped back to identity after the relative rotations, so it ends
			// upright.
			head.gameObject.transform.rotation = Quaternion.identity;
			
			isLaughing = false;
		}
		
		yield return new WaitForSeconds(0.1f);
	}
	
	public void DeadBossHelper(string iOwnerID, bool iIsDramaticKill, WeaponID iWeaponID, BodyPart iBodyPart, bool iHadCrown){
		// Unity's overloaded equality makes this false once the component is destroyed, so a
		// handler still on the delegate does nothing for a destroyed alien.
		if(this != null){
			if(Random.value > 0.5)
				StartCoroutine("Laugh");
		}
	}
}
