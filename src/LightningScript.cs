/*
 * Draws two jagged lightning bolts with LineRenderers, each running from its renderer's position
 * toward a random point inside its end box. Awake caches the box extents and start points and
 * hides both bolts. StrickCycle then waits a random time between minTimeBetween and maxTimeBetween
 * and runs Strike, which shows both bolts and the background light for 0.25 seconds with a camera
 * shake and thunder. LightningStrikeOnUnlock runs one Strike at once, outside the timer.
 */
using UnityEngine;
using System.Collections;

public class LightningScript : MonoBehaviour 
{
	public GameObject backgroundLight;
	
	public float minTimeBetween = 10.0f;
	public float maxTimeBetween = 20.0f;
	
	public int numNodes = 6;
	public float rndVarX = 1.0f;
	public float rndVarY = 1.0f;
	
	public AudioClip thunderSound;
	
	public LineRenderer lightningA;
	public LineRenderer branchA;
	public BoxCollider endBoxA;
	
	private Vector3[] nodesA;
	private Vector3 startPointA;
	
	private float boxAX;
	private float boxAY;
	private Vector3 boxACenter;

	public LineRenderer lightningB;
	public LineRenderer branchB;
	public BoxCollider endBoxB;
	
	private Vector3[] nodesB;
	private Vector3 startPointB;
	
	private float boxBX;
	private float boxBY;
	private Vector3 boxBCenter;
	
	private void Awake()
	{
		// The node arrays and vertex counts are fixed here from numNodes, which must be at least 2
		// so the branch count numNodes-2 is not negative.
		nodesA = new Vector3[numNodes];
		nodesB = new Vector3[numNodes];
		
		// Uses half the world-space size as the random spread around the box's world center.
		boxAX = endBoxA.bounds.size.x/2.0f;
		boxAY = endBoxA.bounds.size.y/2.0f;
		boxACenter = endBoxA.bounds.center;
		startPointA = lightningA.gameObject.transform.position;
		lightningA.SetVertexCount(numNodes);
		branchA.SetVertexCount(numNodes-2);
		SetStrikeA(false);
		
		boxBX = endBoxB.bounds.size.x/2.0f;
		boxBY = endBoxB.bounds.size.y/2.0f;
		boxBCenter = endBoxB.bounds.center;
		startPointB = lightningB.gameObject.transform.position;
		lightningB.SetVertexCount(numNodes);
		branchB.SetVertexCount(numNodes-2);
		SetStrikeB(false);
	}

	private void Start()
	{
		StartCoroutine("StrickCycle");
	}
	
	private void Update () 
	{
		
	}
	
	private void Destroy()
	{
		StopCoroutine("Strike");
		StopCoroutine("StrickCycle");
	}
	
	public IEnumerator StrickCycle()
	{
		while(true)
		{
			float rndTimeBetween = Random.Range(minTimeBetween, maxTimeBetween);
			yield return new WaitForSeconds(rndTimeBetween);
			
			StartCoroutine("Strike");
		}
	}

	public void LightningStrikeOnUnlock()
	{
		StartCoroutine(Strike());
	}

	public IEnumerator Strike()
	{
		SetStrikeA(true);
		SetStrikeB(true);
		backgroundLight.SetActive(true);
		
		Singleton<MainCameraScript>.instance.shakeCamera(1.0f, .2f);
		AudioController.instance.PlaySound(thunderSound);
		
		yield return new WaitForSeconds(0.25f);
		
		SetStrikeA(false);
		SetStrikeB(false);
		backgroundLight.SetActive(false);
	}
	
	private void SetStrikeA(bool iShow)
	{
		Vector3 pos = Vector3.zero;
		
		if(iShow)
		{
			Vector3 endPoint = new Vector3(boxACenter.x + Random.Range(-boxAX,boxAX), boxACenter.y + Random.Range(-boxAY,boxAY), boxACenter.z);
			// Each step is one numNodes-th of the path and node i sits i steps from the start, so
			// with 6 nodes the last node stops five sixths of the way to endPoint.
			Vector3 diff = (startPointA-endPoint)/((float)numNodes);
			
			for(int i=0;i<numNodes;i++)
			{
				pos = startPointA - diff*i;
				pos.x += Random.Range(-rndVarX, rndVarX);
				pos.y += Random.Range(-rndVarY, rndVarY);
				nodesA[i] = pos;
				lightningA.SetPosition(i, pos);
			}
			
			for(int i=0;i<(numNodes-2);i++)
			{
				// The branch reuses nodes 2 onward; its first vertex stays on node 2 so the branch
				// stays attached, and later vertices are pushed about 2 units toward negative X
				// with extra jitter.
				pos = nodesA[(i+2)];
				if(i != 0)
				{
					pos.x -= 2.0f+Random.Range(-rndVarX, rndVarX);
					pos.y += Random.Range(-rndVarY, rndVarY);
				}
				
				branchA.SetPosition(i, pos);
			}
		}
		else
		{
			// Hiding collapses every vertex onto the start point, which gives zero-length lines.
			for(int i=0;i<numNodes;i++)
			{
				pos = startPointA;
				nodesA[i] = pos;
				lightningA.SetPosition(i, pos);
			}
			
			for(int i=0;i<(numNodes-2);i++)
			{
				pos = startPointA;
				branchA.SetPosition(i, pos);
			}
		}
	}
	
	/// <summary>
	/// Same construction as SetStrikeA, using the B renderers, box and node array.
	/// </summary>
	private void SetStrikeB(bool iShow)
	{
		Vector3 pos = Vector3.zero;
		
		if(iShow)
		{
			Vector3 endPoint = new Vector3(boxBCenter.x + Random.Range(-boxBX,boxBX), boxBCenter.y + Random.Range(-boxBY,boxBY), boxBCenter.z);
			Vector3 diff = (startPointB-endPoint)/((float)numNodes);
			
			for(int i=0;i<numNodes;i++)
			{
				pos = startPointB - diff*i;
				pos.x += Random.Range(-rndVarX, rndVarX);
				pos.y += Random.Range(-rndVarY, rndVarY);
				nodesB[i] = pos;
				lightningB.SetPosition(i, pos);
			}
			
			for(int i=0;i<(numNodes-2);i++)
			{
				pos = nodesB[(i+2)];
				if(i != 0)
				{
					pos.x -= 2.0f+Random.Range(-rndVarX, rndVarX);
					pos.y += Random.Range(-rndVarY, rndVarY);
				}
				
				branchB.SetPosition(i, pos);
			}
		}
		else
		{
			for(int i=0;i<numNodes;i++)
			{
				pos = startPointB;
				nodesB[i] = pos;
				lightningB.SetPosition(i, pos);
			}
			
			for(int i=0;i<(numNodes-2);i++)
			{
				pos = startPointB;
				branchB.SetPosition(i, pos);
			}
		}
	}
}
