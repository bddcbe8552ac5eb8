/*
 * Pooled raindrop that Activate places, tints with a random blend of color1 and color2, and sets
 * falling at 10.5 units/s. On any trigger hit except an object named "Top", it spawns a splash and
 * drops a coin if the hit has the BodyPart tag. It then returns itself to its owner's pool and
 * deactivates.
 */
using UnityEngine;

public class Stage19RainDrop : MonoBehaviour 
{
	private float speed = 10.5f;
	private bool isActive;
	private Stage19Rain ownerScript;

	public Color color1;
	public Color color2;

	public tk2dSprite mySprite;
	public GameObject splashPS;

	public void Activate(Vector3 pos, Stage19Rain ownerScript)
	{
		this.ownerScript = ownerScript;
		transform.position = pos;
		gameObject.SetActive(true);

		Vector4 colorDifference = color2 - color1;
		// Random.value in 0–1 picks a point between the two colors; 0.5 gives their midpoint.
		mySprite.color = color1 + (Color)(Random.value * colorDifference);

		isActive = true;
	}

	void Update () 
	{
		if (isActive)
		{
			transform.position += Time.deltaTime * speed * Vector3.down;
		}
	}

	protected void OnTriggerEnter(Collider other)
	{
		// Ignoring "Top" lets drops pass through it and keep falling.
		if (other.gameObject.name == "Top")
		{
			return;
		}
		else if (other.gameObject.tag == "BodyPart")
		{
			Singleton<StageController>.instance.DropCoins(1, new Vector2(transform.position.x, transform.position.y));
		}

		GameObject.Instantiate(splashPS, transform.position, Quaternion.identity);
		Deactivate();
	}

	private void Deactivate()
	{
		// Requeued before being disabled; the owner reactivates it through Activate on a later
		// spawn.
		ownerScript.RequeueRainDrop(this);
		gameObject.SetActive(false);
		isActive = false;
	}
}
