/*
 * Wraps an LWF sprite that plays a looping four-stage coaster animation. It republishes the base
 * class's string-named animation start and complete events as PlayerAnimations values. Awake
 * chains to the base, hooks those base events and sets the default animation to None. Start
 * launches CoasterCycle, which loops for the object's life, and other scripts subscribe to the two
 * delegates to react to Coaster01.
 */
using System;
using System.Collections;
using UnityEngine;

public class Stage20CoasterLWF : LWFSprite
{
		public GameObject Overlay1;
		public GameObject Overlay2;
		public GameObject Overlay3;

		public enum PlayerAnimations
		{
				None,
				Coaster01,
				Coaster02,
				Coaster03,
				Coaster04
		}

		public Action <PlayerAnimations> animationStartDelegate;
		public Action <PlayerAnimations> animationCompleteDelegate;

		public PlayerAnimations defaultAnimation {
				get {
						return GetEnum (base.defaultAnimation);
				}
		}

		public PlayerAnimations currentAnimation {
				get {
						return GetEnum (base.currentAnimation);
				}
		}

		protected PlayerAnimations GetEnum (string animString)
		{
				// Converts an animation name to the enum member of the same name, so clip names
				// must match member names.
				object animEnumObj = Enum.Parse (typeof(PlayerAnimations), animString);
		
				if (animEnumObj != null) {
						return (PlayerAnimations)animEnumObj;
				}
		
				return PlayerAnimations.None;
		}

		protected override void Awake ()
		{
				base.Awake ();
		
				base.animationStartDelegate += AnimationStartHandler;
				base.animationCompleteDelegate += AnimationCompleteHandler;
		
				SetDefaultAnimation (PlayerAnimations.None);
		}

		void Start ()
		{
		StartCoroutine (CoasterCycle ());
		}

		IEnumerator CoasterCycle ()
		{
		// One cycle: wait 1.5 to 2.5 s, then play Coaster01 to Coaster04 two seconds apart with
		// overlays switched on in steps (none, first only, all, all), then idle 12 to 22 s, since
		// the integer Range excludes 23.
		while (true) {
			yield return new WaitForSeconds (UnityEngine.Random.Range (1.5f, 2.5f));
			AudioController.instance.PlaySound (SoundEnum.RollerCoaster);
			Overlay1.SetActive (false);
			Overlay2.SetActive (false);
			Overlay3.SetActive (false);
			PlayAnimation (PlayerAnimations.Coaster01, LWFAnimationClipType.PlayOnce);
			yield return new WaitForSeconds (2f);

			AudioController.instance.PlaySound (SoundEnum.RollerCoaster2, null, 0.2f);
			Overlay1.SetActive (true);
			Overlay2.SetActive (false);
			Overlay3.SetActive (false);
			PlayAnimation (PlayerAnimations.Coaster02, LWFAnimationClipType.PlayOnce);
			yield return new WaitForSeconds (2f);

			AudioController.instance.PlaySound (SoundEnum.RollerCoaster2, null, 0.1f);
			Overlay1.SetActive (true);
			Overlay2.SetActive (true);
			Overlay3.SetActive (true);
			PlayAnimation (PlayerAnimations.Coaster03, LWFAnimationClipType.PlayOnce);
			yield return new WaitForSeconds (2f);

			AudioController.instance.PlaySound (SoundEnum.RollerCoaster, null, 0.1f);
			Overlay1.SetActive (true);
			Overlay2.SetActive (true);
			Overlay3.SetActive (true);
			PlayAnimation (PlayerAnimations.Coaster04, LWFAnimationClipType.PlayOnce);
			yield return new WaitForSeconds (UnityEngine.Random.Range (12, 23));
		}
		}

		protected void AnimationStartHandler (string animationEnum)
		{
				// The null check skips the call when nothing has subscribed.
				if (animationStartDelegate != null) {
						animationStartDelegate (GetEnum (animationEnum));
				}
		}

		protected void AnimationCompleteHandler (string animationEnum)
		{
				if (animationCompleteDelegate != null) {
						animationCompleteDelegate (GetEnum (animationEnum));
				}
		}
}
