/*
 * Shows the waterfall by hiding its cover object and starting its particles and LWF animation;
 * unlock handling runs only when justUnlocked is set.
 */
using UnityEngine;

public class Stage19WaterfallFeature : StageFeatureScript
{
	public GameObject waterfallHider;
	public LWFSprite waterfallLWF;
	public ParticleSystem waterfallPS;

	public override void ShowFeature (bool justUnlocked = false)
	{
		waterfallHider.SetActive(false);
		waterfallPS.Play();
		waterfallLWF.Play();
		
		if (justUnlocked)
		{
			OnFeatureUnlocked();
		}
	}
}
