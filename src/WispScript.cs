/*
 * A wisp that explodes on its own. Start plays Idle and queues Explode. When Explode completes,
 * the sprite and loop particles hide, the explosion particles play, and the object is destroyed a
 * second later.
 */
using UnityEngine;

public class WispScript : MonoBehaviour {
	public WispLWFScript lwf1;
	public ParticleSystem PSLoop;
	public ParticleSystem PSExplode;


	// Use this for initialization
	void Start () 
	{
		lwf1.animationCompleteDelegate += AnimationCompletedHandler;
		lwf1.PlayAnimation("Idle", LWFAnimationClipType.Loop, 10);
		lwf1.QueueAnimation("Explode", LWFAnimationClipType.PlayOnce, 0);
	}

	// handler for finishing animations
	private void AnimationCompletedHandler(string anim)
	{
		if(anim == "Explode")
		{
			//when explode, display ps
			lwf1.gameObject.SetActive(false);

			if(PSLoop != null)
			{
				PSLoop.gameObject.SetActive(false);
			}

			if(PSExplode != null)
			{
				PSExplode.Play();
			}
			Invoke("DestroyGO",1);
		}
	}

	void DestroyGO()
	{
		Destroy (gameObject);
	}
}
