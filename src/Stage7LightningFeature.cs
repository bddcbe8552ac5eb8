/*
 * When the stage feature unlocks, runs the base handling and then one immediate lightning strike.
 */
using UnityEngine;

public class Stage7LightningFeature : StageFeatureScript 
{
	public LightningScript lightningScript;
	
	protected override void OnFeatureUnlocked()
	{
		base.OnFeatureUnlocked();
		
		lightningScript.LightningStrikeOnUnlock();
	}
}
