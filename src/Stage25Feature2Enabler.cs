/*
 * Links the monster's weapon summons to this feature. Enabling the component allows them,
 * disabling forbids them, and unlocking forces the next summon to give a weapon.
 */
using UnityEngine;

public class Stage25Feature2Enabler : StageFeatureScript {

	public LimboMonsterController limboMonster;

	protected override void OnFeatureUnlocked()
	{
		base.OnFeatureUnlocked ();
		limboMonster.forceWeaponsNext = true;
	}


	private void OnEnable()
	{
		limboMonster.canSpawnWeapons = true;
	}
	
	private void OnDisable()
	{
		limboMonster.canSpawnWeapons = false;
	}


}
