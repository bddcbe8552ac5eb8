/*
 * Base for ants that carry a coin. Awake schedules the ant's removal after destroyTime, swaps the
 * coin prefab reference for a kinematic child instance that pays out through Stage24CoinCollect,
 * and keeps that coin only with chance coinPercentage. Update watches for the coin to start being
 * collected, then hides it and starts CoinCreate, which spawns up to numberOfAnimatedCoins visual
 * copies every 0.05 seconds. Subclasses call the base Awake and Update.
 */
using UnityEngine;

public class Stage24BaseAntScript : MonoBehaviour {

	protected float timePosition;
	
	public LWFSprite lwfSprite;
	public GameObject wayPoint1;
	public GameObject wayPoint2;
	public GameObject backWayPoint1;
	public GameObject backWayPoint2;
	
	protected Vector3 initPosition = Vector3.zero;
	protected Vector3 currentWayPoint = Vector3.zero;
	
	public float moveSpeed;
	public float turnSpeed;

	public tk2dSprite sprite;
	protected bool isFrame1 = true;
	public float animationTime;

	public GameObject coin;
	public int numberOfAnimatedCoins;
	public int coinValue;

	protected bool coinCollected = false;
	protected int coinsCreated = 0;

	public float coinPercentage;

	public float destroyTime;

	public void Awake()
	{
		this.Invoke("RemoveAnt",destroyTime);
		
		// From here on, coin refers to the instance, not the prefab, and CoinCreate clones this
		// instance.
		coin = (GameObject)Instantiate(coin ,Vector3.zero ,Quaternion.identity );
		coin.transform.parent = transform;
		coin.GetComponent<DroppedCoin>().Initialize(transform.position ,coinValue );
		coin.GetComponent <Rigidbody>().isKinematic = true;

		Stage24CoinCollect fs = coin.AddComponent <Stage24CoinCollect>();
		fs.coinValue = coinValue;
		fs.destroyTime = destroyTime;

		// Keeps the coin with chance coinPercentage. With 0.3, a roll of 0.5 destroys it and a
		// roll of 0.2 keeps it.
		if (Random.Range(0,1f ) > coinPercentage ) {
			Destroy (coin);
		}
	}

	public void Update()
	{
		if ( coin != null ) {
			// coinCollected makes this switch run once, so CoinCreate is scheduled only once.
			if ( !coinCollected ) {
				if ( coin.GetComponent<DroppedCoin>().collecting )
				{
					coin.GetComponent<Rigidbody>().isKinematic = false;
					coin.transform.localScale = Vector3.one;
					coinCollected = true;
					coin.GetComponent<Renderer>().enabled = false;
					InvokeRepeating ("CoinCreate",0,.05f );
				}
			}
		}
	}
	
	public void RemoveAnt(){
		if ( coin != null) {
			// Removes the coin from the shared dropped-item list before the ant and its child coin
			// are destroyed.
			DroppedItem.allDroppedItems.Remove((DroppedItem)coin.GetComponent<DroppedCoin>() );
		}
		Destroy (gameObject);
	}

	public void CoinCreate()
	{
		// Stops at the cap, or once the original coin is gone.
		if (coinsCreated < numberOfAnimatedCoins && coin != null ) {
			coinsCreated++;
			GameObject newCoin = (GameObject)Instantiate(coin,coin.transform.position,Quaternion.identity );
			newCoin.SetActive (true);
			newCoin.GetComponent <Renderer>().enabled = true;
			newCoin.GetComponent<DroppedCoin>().Initialize(transform.position );
			newCoin.GetComponent<DroppedCoin>().ItemTouched(transform.position );
			newCoin.transform.localScale = coin.transform.localScale;
			// Instantiate also copies the original's Stage24CoinCollect, which carries the full
			// coinValue.
			foreach (Stage24CoinCollect cloned in newCoin.GetComponents<Stage24CoinCollect>())
				cloned.coinValue = 0;

			// Copies get no coinValue, so their pay-out on destroy adds 0 gold.
			Stage24CoinCollect fs = newCoin.AddComponent <Stage24CoinCollect>();
			fs.destroyTime = destroyTime;
		} else {
			CancelInvoke ("CoinCreate");
		}
	}
}
