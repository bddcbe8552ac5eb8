/*
 * A side ant that drives forward while turning and shrinks from full size to 0.6 scale over 2.5
 * seconds. It flips between two sprite frames every animationTime seconds, and its coin handling
 * comes from the base class.
 */
using UnityEngine;

public class Stage24SideAntFeatureScript : Stage24BaseAntScript {

	// Use this for initialization
	void Awake () {
		base.Awake();

		Invoke("RemoveAnt",destroyTime);
		InvokeRepeating ("SetFrame",animationTime,animationTime);

		// Runs after base.Awake, so coin is the child instance, not the prefab.
		coin.transform.localScale = Vector3.one*.5f;
		coin.transform.localPosition = Vector3.left *.2f;
	}
	
	// Update is called once per frame
	void Update () {
		// At 0.4 per second, timePosition reaches 1 after 2.5 s. Lerp clamps it there, so the
		// scale stays at 0.6.
		timePosition += Time.deltaTime * 0.4f;
		transform.Translate (Vector3.right * Time.deltaTime * moveSpeed);
		transform.Rotate (Vector3.forward * Time.deltaTime * turnSpeed);
		transform.localScale = Vector3.Lerp(Vector3.one , Vector3.one*.6f, timePosition);

		base.Update ();
	}

	private void SetFrame()
	{
		if ( isFrame1 ) {
			sprite.SetSprite ("Stage24SideAnt1");
		} else {
			sprite.SetSprite ("Stage24SideAnt2");
		}
		isFrame1 = !isFrame1;
	}
}
