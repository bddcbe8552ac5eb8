/*
 * Swaps the up and down finger objects every switchTime seconds to show tapping.
 */
using UnityEngine;

public class TapFinisherTutorialHelper : MonoBehaviour
{
	private void Awake()
	{
		this.switchTimer = this.switchTime;
	}

	private void Update()
	{
		this.switchTimer -= Time.deltaTime;
		if (this.switchTimer <= 0f)
		{
			this.switchTimer = this.switchTime;
			// fingerIsUp starts true, so the first switch shows the finger down; until then, both
			// objects keep their scene state.
			this.fingerIsUp = !this.fingerIsUp;
			this.fingerUp.SetActive(this.fingerIsUp);
			this.fingerDown.SetActive(!this.fingerIsUp);
		}
	}

	public GameObject fingerUp;

	public GameObject fingerDown;

	private float switchTimer;

	public float switchTime = 0.3f;

	private bool fingerIsUp = true;
}
