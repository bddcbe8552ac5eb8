/*
 * Keeps the eyes eyesRadius from their rest position, pointing toward the nearest boss's head. The
 * head is looked up whenever no target is held; the eyes don't move on the frame of that lookup.
 */
using UnityEngine;

public class Stage9MovingEyes : MonoBehaviour
{
	private void Start()
	{
		this.eyesPosition = this.eyesGO.transform.localPosition;
	}

	private void Update()
	{
		if (this.bossToFollow != null)
		{
			Vector3 v = this.bossToFollow.transform.position - base.transform.position;
			this.eyesGO.transform.localPosition = this.eyesPosition + this.eyesRadius * v.normalized;
		}
		else
		{
			this.bossToFollow = Singleton<BossController>.instance.GetClosestBoss(base.transform.position).head.gameObject;
		}
	}

	public GameObject eyesGO;

	public float eyesRadius = 0.09f;

	private Vector3 eyesPosition;

	private GameObject bossToFollow;
}
