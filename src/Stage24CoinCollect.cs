/*
 * Adds coinValue gold to the player when a coin holding a DroppedCoin is destroyed, then runs the
 * base destroy.
 */
using UnityEngine;

public class Stage24CoinCollect : AutoDestroyObject {

	public int coinValue;

	override public void DestroyNow () {

		DroppedCoin droppedCoin = GetComponent <DroppedCoin>();
		if (droppedCoin != null) {
			Singleton<PlayerModel>.instance.AddGold (coinValue);
		}

		base.DestroyNow ();
		
	}
}
