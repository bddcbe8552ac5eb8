/*
 * Runs the floating-island attack loop. All islands hover, and after a random wait one island
 * shakes and becomes touchable. Touching it flies the island up and calls Smash on the smash
 * island 1.7 s later. Once the smash is over, the island returns, hovers again and the next shake
 * is scheduled. flyUpIsland holds the island in play between these steps.
 */
using UnityEngine;

public class Stage26FloatingIslands : StageFeatureScript {

	public Stage26Script.Stage26FloatingObject[] islands;
	private Stage26Script.Stage26FloatingObject flyUpIsland;

	public Stage26SmashIsland smashIsland;

	public float islandAttackWaitTimeMin;
	public float islandAttackWaitTimeMax;

	private readonly float islandFlyUpTime = 1f;

	protected override void OnFeatureEnabled()
	{
		base.OnFeatureEnabled();

		for (int i = 0; i < this.islands.Length; i++) {
			// Stores the scene position as the island's hover home.
			this.islands[i].localPosition = this.islands[i].gameObject.transform.localPosition;
			this.HoverIsland(this.islands[i]);
		}

		// Cancels first so that enabling again does not schedule a second shake cycle. A pending
		// restore schedules the next shake itself.
		CancelInvoke("ShakeIsland");

		if (!IsInvoking("RestoreAttackedIsland")) {
			this.Invoke("ShakeIsland", UnityEngine.Random.Range(islandAttackWaitTimeMin, islandAttackWaitTimeMax));
		}
	}

	private void HoverIsland(Stage26Script.Stage26FloatingObject island) {
		// Cancelling first lets the new ping-pong start from home instead of stacking on an old
		// tween.
		LeanTween.cancel(island.gameObject);
		island.gameObject.transform.localPosition = island.localPosition;
		// Each leg lasts hoverInterval/2, so one full up-and-down takes hoverInterval.
		LeanTween.moveLocalY(island.gameObject, island.gameObject.transform.localPosition.y + island.hoverYMagnitude, island.hoverInterval/2).setLoopPingPong();
	}

	private void ShakeIsland() {
		flyUpIsland = this.islands[UnityEngine.Random.Range(0, this.islands.Length)];
		LeanTween.cancel(flyUpIsland.gameObject);
		// Jitters 0.05 units in x, with each leg lasting 0.08 s.
		LeanTween.moveLocalX(flyUpIsland.gameObject, flyUpIsland.gameObject.transform.localPosition.x + 0.05f, .08f).setLoopPingPong();

		flyUpIsland.gameObject.GetComponent<BoxCollider>().enabled = true;
		flyUpIsland.gameObject.GetComponent<TouchableObject>().touchEventDelegate += ShakingIslandTouched;
	}

	private void ShakingIslandTouched(int touchIndex, TouchType touchType, Vector3 position) {
		LeanTween.cancel(flyUpIsland.gameObject);
		LeanTween.moveLocalY(flyUpIsland.gameObject, 8, islandFlyUpTime);
		flyUpIsland.gameObject.GetComponent<BoxCollider>().enabled = false;
		flyUpIsland.gameObject.GetComponent<TouchableObject>().touchEventDelegate -= ShakingIslandTouched;
		
		// Fires 0.7 s after the island has reached y 8.
		LeanTween.delayedCall(islandFlyUpTime + 0.7f, this.smashIsland.Smash);

		// With stayOnGroundTime 2, the island returns 1 + 0.5 + 2 + 2.5 = 6 s after the touch.
		this.Invoke("RestoreAttackedIsland", islandFlyUpTime + smashIsland.smashDownTime + smashIsland.stayOnGroundTime + 2.5f);
	}

	private void RestoreAttackedIsland() {
		LeanTween.moveLocalY(flyUpIsland.gameObject,
		                     flyUpIsland.localPosition.y, islandFlyUpTime * 2).setOnComplete(() => {
			this.HoverIsland(this.flyUpIsland);
			this.Invoke("ShakeIsland", UnityEngine.Random.Range(islandAttackWaitTimeMin, islandAttackWaitTimeMax));
		});
	}
}
