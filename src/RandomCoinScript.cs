/*
 * At random intervals, switches on one random coin area collider for 3 s and spawns a shine effect
 * at its center. A touch on this object drops three coins at the touch point and switches off
 * every area.
 */
using UnityEngine;
using System.Collections;

public class RandomCoinScript : MonoBehaviour
{
	public BoxCollider[] coinAreas;
	public float minTimeBetween;
	public float maxTimeBetween;
	public GameObject shinePS; 

	
	private float totalTime;
	private float currentTime;
	
	private TouchableObject toucher;
	
	void Awake()
	{
		// The interval is drawn in Awake, so the first shine also comes after a random delay.
		totalTime = Random.Range(minTimeBetween, maxTimeBetween);
		currentTime = totalTime;
	}
	
	void Start()
	{		
		toucher = GetComponent<TouchableObject>();
		if(toucher)
		{
			toucher.touchEventDelegate += Touched;
		}
		
	}
	
	void Update()
	{
		currentTime -= Time.deltaTime;
		if(currentTime <= 0)
		{
			StartCoroutine("PlayShine");
			totalTime = Random.Range(minTimeBetween, maxTimeBetween);
			currentTime = totalTime;
		}
	}
	
	void Destroy()
	{
		StopCoroutine("PlayShine");
		if(toucher)
		{
			toucher.touchEventDelegate -= Touched;
		}
	}
	
	public void Touched(int iTouchIndex, TouchType iTouchType, Vector3 iPosition)
	{
		if(iTouchType == TouchType.Began)
		{
            Singleton<StageController>.instance.DropCoins(3,iPosition);
			for(int i = 0; i < coinAreas.Length; i ++)
			{
				coinAreas[i].enabled = false;
			}
		}
	}
	
	public IEnumerator PlayShine()
	{
		int area = Random.Range(0, coinAreas.Length);
		
		// Converts the collider's local center to world space so the shine appears in the middle
		// of the area.
		Vector3 shinePoint = coinAreas[area].transform.TransformPoint(coinAreas[area].center);
		
		coinAreas[area].enabled = true;

		GameObject shineGO = Instantiate(shinePS, shinePoint, Quaternion.identity) as GameObject;
		
		yield return new WaitForSeconds(3);
		
		
		// If a touch already switched the area off, it stays off.
		coinAreas[area].enabled = false;
		
	}

} 
