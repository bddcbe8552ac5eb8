/*
 * Makes a stage feature object appear when shown and play a particle effect at each configured
 * transform when it is newly unlocked. Subclasses get hooks for being enabled and for stage
 * resets, and the object listens to the game's stage reset event from Awake until OnDestroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StageFeatureScript : MonoBehaviour
{
	private static void LoadPSPrefab()
	{
		if (StageFeatureScript.unlockPSPrefabLoaded)
		{
			return;
		}
		StageFeatureScript.unlockPSPrefab = (Resources.Load("Prefabs/ParticleSystems/NewFeaturePS") as GameObject);
	}

	protected virtual void Awake()
	{
		Singleton<GameController>.instance.StageResetDelegate += new Action(this.OnStageReset);
	}

	private void OnEnable()
	{
		// Runs on every activation, including the SetActive(true) in ShowFeature.
		this.OnFeatureEnabled();
	}

	public virtual void ShowFeature(bool justUnlocked = false)
	{
		base.gameObject.SetActive(true);
		if (justUnlocked)
		{
			this.OnFeatureUnlocked();
		}
	}

	private void LateUpdate()
	{
		// Holding left Alt and pressing 1 replays the unlock effect.
		if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.Alpha1))
		{
			this.OnFeatureUnlocked();
		}
	}

	protected virtual void OnFeatureUnlocked()
	{
		if (this.unlockParticlePlayPositions != null && this.unlockParticlePlayPositions.Count > 0)
		{
			if (!StageFeatureScript.unlockPSPrefabLoaded)
			{
				StageFeatureScript.LoadPSPrefab();
			}
			GameObject unlockPSPrefab = StageFeatureScript.unlockPSPrefab;
			foreach (Transform transform in this.unlockParticlePlayPositions)
			{
				// One particle instance per transform, offset by Vector3.back and using that
				// transform's rotation.
				UnityEngine.Object.Instantiate<GameObject>(unlockPSPrefab, transform.position + Vector3.back, transform.rotation);
			}
		}
	}

	protected virtual void OnFeatureEnabled()
	{
	}

	protected virtual void OnStageReset()
	{
	}

	protected virtual void OnDestroy()
	{
		Singleton<GameController>.instance.StageResetDelegate -= new Action(this.OnStageReset);
	}

	private static GameObject unlockPSPrefab;

	private static bool unlockPSPrefabLoaded;

	public FeatureID featureID;

	public List<Transform> unlockParticlePlayPositions;
}
