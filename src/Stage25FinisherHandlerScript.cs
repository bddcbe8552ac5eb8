/*
 * Plays the monster's part in a boss finisher by reacting to GameController finisher events. When
 * the finisher starts, summons pause and the handler listens for the monster's clip completions.
 * Action groups trigger the Scene01 and Mash clips and a white screen flash, and the end of Mash
 * resumes summons and idling. When the finisher is done, the boss LWF object is hidden and the
 * fade sprite is made transparent.
 */
using UnityEngine;
using System.Collections;

public class Stage25FinisherHandlerScript : MonoBehaviour {

	public LWFSprite limboMonsterLWF;
	public LimboMonsterController limboMonster;

	public tk2dSprite fadeSprite;
	private Color fadeColor = Color.white;
	private float FADE_TIME = 2f;

	void Start () {
		Singleton<GameController>.instance.BossFinisherActionCompleted += FinisherActionHandler;
		Singleton<GameController>.instance.BossFinisherStarted += FinisherStartedHandler;
		Singleton<GameController>.instance.BossFinisherDone += FinisherDoneHandler;
	}

	void OnDestroy() {
		Singleton<GameController>.instance.BossFinisherActionCompleted -= FinisherActionHandler;
		Singleton<GameController>.instance.BossFinisherStarted -= FinisherStartedHandler;
		Singleton<GameController>.instance.BossFinisherDone -= FinisherDoneHandler;
	}

	void FinisherActionHandler (int actionGroup, int actionsLeftInGroup) {
		Debug.Log("Received action group: " + actionGroup + ", left: " + actionsLeftInGroup);
		// Group 1 reacts only to its last action. Group 2 reacts to each action that leaves at
		// least one more.
		if (actionGroup == 1 && actionsLeftInGroup == 0) {
			limboMonsterLWF.PlayAnimation("Scene01");
		} else if (actionGroup == 2 && actionsLeftInGroup >= 1) {
			limboMonsterLWF.PlayAnimation("Mash");
			StartCoroutine(FadeOutScreen());
		} else if (actionGroup == 3 && actionsLeftInGroup >= 1) {
		}
	}

	void FinisherStartedHandler () {
		// Added here and removed in AnimationComplete after Mash, so the handler is only attached
		// during a finisher.
		limboMonsterLWF.animationCompleteDelegate += AnimationComplete;
		limboMonster.isRunningFinisher = true;
	}

	void FinisherDoneHandler () {
		Singleton<FinisherController>.instance.bossLWF.gameObject.SetActive(false);

		fadeColor.a = 0;
		fadeSprite.color = fadeColor;
	}

	/// <summary>
	/// After 1.5 s it fades in over 2 / 2.5 = 0.8 s and holds for 0.2 s. It then fades out over 2 /
	/// 3 ≈ 0.67 s.
	/// </summary>
	IEnumerator FadeOutScreen() {
		yield return new WaitForSeconds(1.5f);

		float fadeSpeed = 2.5f;
		float fadeTime = 0;
		while (fadeTime < FADE_TIME) {
			fadeTime += Time.deltaTime * fadeSpeed;
			
			fadeColor.a = Mathf.Min(fadeTime / FADE_TIME, 1);
			fadeSprite.color = fadeColor;
			
			yield return null;
		}

		yield return new WaitForSeconds(.2f);

		fadeSpeed = 3f;
		fadeTime = 0;
		while (fadeTime < FADE_TIME) {
			fadeTime += Time.deltaTime * fadeSpeed;
			
			fadeColor.a = Mathf.Max(1 - (fadeTime / FADE_TIME), 0);
			fadeSprite.color = fadeColor;
			
			yield return null;
		}
	}

	private void AnimationComplete(string animationName)
	{
		if (animationName.Equals("Mash")) {
			limboMonster.isRunningFinisher = false;
			limboMonsterLWF.animationCompleteDelegate -= AnimationComplete;
			limboMonsterLWF.PlayAnimation("Idle", LWFAnimationClipType.Loop);
		}
	}

}
