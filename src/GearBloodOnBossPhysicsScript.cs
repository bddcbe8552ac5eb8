/*
 * On spawn, pushes its rigidbody with a random relative force (x from -300 to 300, y from 500 to
 * 1000) and shows a random sprite from spriteImages.
 */
using UnityEngine;

public class GearBloodOnBossPhysicsScript : MonoBehaviour 
{
	public Rigidbody myRigidBody;
	public tk2dSprite sprite;
	public string[] spriteImages;
	float minX = -300f;
	float maxX = 300f;
	float minY = 500f;
	float maxY = 1000f;
	// Use this for initialization
	void Start () 
	{
		float randomX = Random.Range(minX,maxX);
		float randomY = Random.Range(minY,maxY);
		myRigidBody.AddRelativeForce(new Vector3(randomX, randomY, 0));

		// Subtracting 0.001 keeps the truncated index below Length: with three names the float
		// spans 0 to 2.999, giving 0, 1 or 2.
		sprite.SetSprite(spriteImages[(int)(Random.Range(0f, spriteImages.Length - 0.001f))]);
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
