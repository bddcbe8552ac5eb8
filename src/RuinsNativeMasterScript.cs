/*
 * Times the natives' attack cycle. Every 40 to 59 seconds it makes each native angry, then opens a
 * five-second window in which canThrow is true, and calms the natives three seconds after that.
 * Unlocking the feature plays the same cycle once after five seconds.
 */
using UnityEngine;
using System.Collections;

public class RuinsNativeMasterScript : StageFeatureScript {
	public RuinsNativeScript[] ruinNatives;
	private int numNatives;

	public bool canThrow = false;
	
	private int numAttackers = 0;
	
	void Start () {
		numNatives = ruinNatives.Length;
		
		StartCoroutine(AttackLoop());
	}
	
	protected override void OnFeatureUnlocked()
	{
		base.OnFeatureUnlocked();
		
		StopCoroutine(AttackLoop());
		
		StartCoroutine(JustUnlockedHelper());
	}
	
	private IEnumerator JustUnlockedHelper() {
		yield return new WaitForSeconds(5f);
		
		StartAngryNatives();
		
		// The int overload Random.Range(2, 3) always returns 2.
		yield return new WaitForSeconds(Random.Range(2, 3));
		
		StartAttackSequence();
		
		yield return new WaitForSeconds(5f);
		
		EndAttackSequence();
		
		yield return new WaitForSeconds(3f);
		
		EndAngryNatives();
	}
	
	private IEnumerator AttackLoop() {
		while (true) {
			yield return new WaitForSeconds(Random.Range(40, 60));
			
			StartAngryNatives();
			
			yield return new WaitForSeconds(Random.Range(2, 3));
			
			StartAttackSequence();
			
			yield return new WaitForSeconds(5f);
			
			EndAttackSequence();
			
			yield return new WaitForSeconds(3f);
			
			EndAngryNatives();
		}
	}
	
	private void StartAngryNatives() {
		AudioController.instance.PlaySound (SoundEnum.soundStage5Feature2_2);
		
		for (int i = 0; i < numNatives; i++) {
			// Each native gets its own coroutine, so they turn angry at staggered moments within
			// one second.
			StartCoroutine(StartAngryNativeDelayed(ruinNatives[i]));
		}
	}
	
	private IEnumerator StartAngryNativeDelayed(RuinsNativeScript native) {
		// Null slots in ruinNatives are skipped here and in EndAngryNatives.
		if (native != null) {
			yield return new WaitForSeconds(Random.Range(0, 1f));
			native.StartAngryNative();
		}
	}
	
	private void StartAttackSequence() {
		canThrow = true;
	}
	
	private void EndAttackSequence() {
		canThrow = false;
	}
	
	public void EndAngryNatives() {
		for (int i = 0; i < numNatives; i++) {
			if (ruinNatives[i] != null) {
				ruinNatives[i].EndAngryNative();
			}
		}
	}
}
