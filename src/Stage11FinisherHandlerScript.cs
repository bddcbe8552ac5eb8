/*
 * Responds to the game controller's boss-finisher events. When the finisher starts, it pauses the
 * bird towers and shows both blockers. When action group 3 completes, it hides the blockers. When
 * the finisher is done, it resumes the towers and hides the blockers. The handlers subscribed in
 * Start are removed in OnDestroy, so the singleton keeps no handlers for a destroyed object. Each
 * reference is null-checked, so any of them may be left unassigned.
 */
using UnityEngine;

public class Stage11FinisherHandlerScript : MonoBehaviour
{
	public GameObject leftBlocker;
	public GameObject rightBlocker;
	public BirdTowerScript birdTowers;
	public RuinsGlowScript ruinsScript;

	void Start( )
	{
		Singleton<GameController>.instance.BossFinisherActionCompleted += FinisherActionCompleted;
		Singleton<GameController>.instance.BossFinisherStarted += FinisherStarted;
		Singleton<GameController>.instance.BossFinisherDone += FinisherDone;
	}

	void OnDestroy( )
	{
		Singleton<GameController>.instance.BossFinisherActionCompleted -= FinisherActionCompleted;
		Singleton<GameController>.instance.BossFinisherStarted -= FinisherStarted;
		Singleton<GameController>.instance.BossFinisherDone -= FinisherDone;
	}

	void FinisherActionCompleted(int actionGroup, int actionsLeftInGroup)
	{
		if (actionGroup == 3)
		{
			if (leftBlocker != null)
			{
				leftBlocker.SetActive(false);
			}

			if (rightBlocker != null)
			{
				rightBlocker.SetActive(false);
			}
		}
	}

	void FinisherStarted()
	{
		if (birdTowers != null)
		{
			birdTowers.PauseTowers();
		}

		if (leftBlocker != null)
		{
			leftBlocker.SetActive(true);
		}
		
		if (rightBlocker != null)
		{
			rightBlocker.SetActive(true);
		}
	}

	void FinisherDone()
	{
		Debug.Log("Finisher done");
		if (birdTowers != null)
		{
			birdTowers.ResumeTowers();
		}

		if (leftBlocker != null)
		{
			leftBlocker.SetActive(false);
		}
		
		if (rightBlocker != null)
		{
			rightBlocker.SetActive(false);
		}
	}
}
