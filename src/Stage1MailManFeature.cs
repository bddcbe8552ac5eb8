/*
 * Makes a mail-man appear now and then and throw a box weapon. Start records the sprite's scene
 * position, parks it far away, and begins a wait of 30–119 whole seconds. When the wait ends, the
 * sprite returns to that position, plays Enter once, and a box is spawned and flung up and to the
 * left; a sound follows 0.45 s later. Any completed mail-man animation parks the sprite again and
 * restarts the wait, so the cycle repeats. Unlocking the feature waits one second, stops the
 * pending wait and runs the same appearance at once.
 */
using System.Collections;
using UnityEngine;

public class Stage1MailManFeature : StageFeatureScript
{
	public Stage1MailManLWF mailManLWF;
	
	/// <summary>
	/// Local position from the scene, captured in Start before the sprite is parked; every
	/// appearance restores it.
	/// </summary>
	private Vector3 mailManInPos;
	
	private GameObject boxPrefab;
	public Transform boxThrowFromPosition;

	/// <summary>
	/// Handle of the latest wait-and-throw run, kept so unlocking can cancel it; reassigned each
	/// time the completion handler restarts the cycle.
	/// </summary>
	private Coroutine throwBoxCoroutine;

	void Start()
	{
		boxPrefab = Resources.Load("Prefabs/Stage1/Box") as GameObject;
		
		mailManInPos = mailManLWF.transform.localPosition;
		
		mailManLWF.animationCompleteDelegate += AnimationCompleteHandler;
		
		// Parks the sprite at world (999, 999, 999) to keep it out of view between appearances;
		// appearances restore the local position instead.
		mailManLWF.transform.position = 999f * Vector3.one;
		
		throwBoxCoroutine = StartCoroutine(WaitAndThrowBox());
		
		StartCoroutine(WaitAndLoad());
	}
	
	protected override void OnFeatureUnlocked()
	{
		base.OnFeatureUnlocked();
		
		StartCoroutine(UnlockedHelper());
	}
	
	private IEnumerator UnlockedHelper()
	{
		yield return new WaitForSeconds(1f);
		
		if(throwBoxCoroutine != null)
		{
			StopCoroutine(throwBoxCoroutine);
		}
    
		mailManLWF.transform.localPosition = mailManInPos;
		
		mailManLWF.PlayAnimation(Stage1MailManAnimations.Enter, LWFAnimationClipType.PlayOnce, 0);
		
		GameObject newBoxGO = Instantiate(boxPrefab, boxThrowFromPosition.position, Quaternion.identity) as GameObject;
		Stage1ThrownWeapon weapon = newBoxGO.GetComponent<Stage1ThrownWeapon>();
		weapon.InitWeapon(1);
		
		// Keeps the spawn x and y but sets z to -0.5.
		newBoxGO.transform.position = new Vector3(newBoxGO.transform.position.x, newBoxGO.transform.position.y, -0.5f);
		
		// Each component of (-1, 1, 0) is scaled by a random 600–800, giving a 45-degree throw up
		// and to the left; ForceMode.Acceleration ignores the box's mass.
		newBoxGO.GetComponent<Rigidbody>().AddForce(Random.Range(600f, 800f) * new Vector3(-1f, 1f, 0f), ForceMode.Acceleration);
    
		yield return new WaitForSeconds(0.45f);
		
		AudioController.instance.PlaySound(SoundEnum.MailMan, mailManLWF.gameObject, 1f);
	}
	
	private IEnumerator WaitAndLoad()
	{
		yield return null;
	}
	
	private IEnumerator WaitAndThrowBox()
	{
		// The int overload of Random.Range excludes its upper bound, so the wait is a whole number
		// of seconds from 30 to 119.
		float WAIT_DUR = Random.Range(30, 120);
		
		yield return new WaitForSeconds(WAIT_DUR);
		
		mailManLWF.transform.localPosition = mailManInPos;
		
		mailManLWF.PlayAnimation(Stage1MailManAnimations.Enter, LWFAnimationClipType.PlayOnce, 0);
		
		GameObject newBoxGO = Instantiate(boxPrefab, boxThrowFromPosition.position, Quaternion.identity) as GameObject;
		Stage1ThrownWeapon weapon = newBoxGO.GetComponent<Stage1ThrownWeapon>();
		weapon.InitWeapon(1);
		
		newBoxGO.transform.position = new Vector3(newBoxGO.transform.position.x, newBoxGO.transform.position.y, -0.5f);
		
		newBoxGO.GetComponent<Rigidbody>().AddForce(Random.Range(600f, 800f) * new Vector3(-1f, 1f, 0f), ForceMode.Acceleration);
		
		yield return new WaitForSeconds(0.45f);
		
		AudioController.instance.PlaySound(SoundEnum.MailMan, mailManLWF.gameObject, 1f);
	}
	
	protected void AnimationCompleteHandler(string animationEnum)
	{
		// Runs after any mail-man clip completes, with no check on the clip name, and hides the
		// sprite before the next random wait begins.
		mailManLWF.transform.position = 999f * Vector3.one;
		
		throwBoxCoroutine = StartCoroutine(WaitAndThrowBox());
	}
}
