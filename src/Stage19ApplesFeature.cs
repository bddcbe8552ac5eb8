/*
 * Grows apples on three touchable trees and pays out coins when a tree is tapped. Each apple moves
 * through four collections: ungrown, growing, full, then back to ungrown. StartApplesGrowing moves
 * a random ungrown apple into the growing queue every 1–5 s. GrowApples grows the apples in the
 * queue one step each in turn until they reach full size. A tree's collider is enabled only once
 * one of its apples is full. Tapping the tree collects its full apples and disables the collider
 * again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Stage19ApplesFeature : MonoBehaviour 
{

	[Serializable()]
	public class AppleObject
	{
		public GameObject appleGO;
		public int whichTree;
		public int currentScale;
		public int maxScale = 10;

		/// <summary>
		/// The scale is capped at maxScale, so extra calls leave a full apple at scale 1.
		/// </summary>
		public void IncreaseScale()
		{
			currentScale += 1;
			if (currentScale > maxScale)
			{
				currentScale = maxScale;
			}
			SetScale(currentScale);
		}

		public void SetScale(int scale)
		{
			currentScale = scale;
			// The scale is the fraction of maxScale, so a currentScale of 3 with a maxScale of 10
			// gives a uniform local scale of 0.3.
			float scaleValue = (float)currentScale / (float)maxScale;
			this.appleGO.transform.localScale = scaleValue * Vector3.one;
		}
	}

	public TouchableObject tree1;
	public TouchableObject tree2;
	public TouchableObject tree3;
	public GameObject appleSplatPSPrefab;

	public List<AppleObject> allApples = new List<AppleObject>();
	private List<AppleObject> ungrownApples = new List<AppleObject>();
	private Queue<AppleObject> growingApples = new Queue<AppleObject>();
	private List<AppleObject> fullApples = new List<AppleObject>();


	// Use this for initialization
	void Start()
	{

		foreach (AppleObject a in allApples)
		{
			a.appleGO.SetActive(true);
			// Every apple starts invisible at scale 0 and waits in the ungrown pool.
			a.SetScale(0);
			ungrownApples.Add(a);
		}

		StartCoroutine(StartApplesGrowing());

		StartCoroutine(GrowApples());

	    tree1.touchEventDelegate += Tree1Touched;
	    tree2.touchEventDelegate += Tree2Touched;
		tree3.touchEventDelegate += Tree3Touched;

		//turn off collider until all apples are fully grown on the tree
		tree1.gameObject.GetComponent<BoxCollider>().enabled = false;
		tree2.gameObject.GetComponent<BoxCollider>().enabled = false;
		tree3.gameObject.GetComponent<BoxCollider>().enabled = false;
	}

	void OnDestroy()
	{
	    tree1.touchEventDelegate -= Tree1Touched;
	    tree2.touchEventDelegate -= Tree2Touched;
		tree3.touchEventDelegate -= Tree3Touched;
	}

	void Tree1Touched (int touchIndex, TouchType touchType, Vector3 position)
	{
		CollectApples(1);
		tree1.gameObject.GetComponent<BoxCollider>().enabled = false;
	}
	void Tree2Touched (int touchIndex, TouchType touchType, Vector3 position)
	{
		CollectApples(2);
		tree2.gameObject.GetComponent<BoxCollider>().enabled = false;
	}
	void Tree3Touched (int touchIndex, TouchType touchType, Vector3 position)
	{
		CollectApples(3);
		tree3.gameObject.GetComponent<BoxCollider>().enabled = false;
	}

	void CollectApples(int whichTree)
	{
		Debug.Log("Tree " + whichTree + " clicked");
		// The loop runs backwards so RemoveAt does not shift apples that have not been checked
		// yet.
		for(int i = fullApples.Count - 1; i >= 0; i--)
		{
			AppleObject a = fullApples[i];

			if (a.whichTree == whichTree)
			{
				fullApples.RemoveAt(i);
			    // Each collected apple goes back to scale 0 and returns to the ungrown pool, where
			    // it can be picked to grow again.
			    a.SetScale(0);

				//award coins with aoe anim + dust here
			    ungrownApples.Add(a);
			    Singleton<StageController>.instance.DropCoins(1, new Vector2(a.appleGO.transform.position.x, a.appleGO.transform.position.y));
				Instantiate(appleSplatPSPrefab, a.appleGO.transform.position, Quaternion.identity);
				// A coin flip chooses which of the two splat sounds plays.
				int sound = UnityEngine.Random.value < 0.5f ? (int)SoundEnum.FruitSplat0 : (int)SoundEnum.FruitSplat1;
				AudioController.instance.PlaySound((SoundEnum)sound, a.appleGO.transform.position, 1f);
			}
		}
	}

	IEnumerator StartApplesGrowing()
	{
		while(true)
		{
			yield return new WaitForSeconds(UnityEngine.Random.Range(1.0f, 5.0f));
			if (ungrownApples.Count > 0)
			{
		    	// The integer Random.Range excludes its upper bound, so the index is always valid.
		    	int randomIndex = UnityEngine.Random.Range(0, ungrownApples.Count);
		    	AppleObject a = ungrownApples[randomIndex];
		    	growingApples.Enqueue(a);
				ungrownApples.RemoveAt(randomIndex);
			}
		}
	}

	IEnumerator GrowApples()
	{
		while(true)
		{
			if (growingApples.Count > 0)
			{
				// The wait is split across the queue. With 4 growing apples each step comes after
				// 0.5 s and each apple still grows about once every 2 s, so 10 steps take about 20
				// s.
				float waitTime = 2.0f / growingApples.Count;
				yield return new WaitForSeconds(waitTime);
				AppleObject growApple = growingApples.Dequeue();
				growApple.IncreaseScale();
				if (growApple.currentScale >= growApple.maxScale)
				{
					//collider for pressing apples, sets only applies to tree they are attached to
					if(growApple.whichTree == 1)
						tree1.gameObject.GetComponent<BoxCollider>().enabled = true;
					else if(growApple.whichTree == 2)
						tree2.gameObject.GetComponent<BoxCollider>().enabled = true;
					if(growApple.whichTree == 3)
						tree3.gameObject.GetComponent<BoxCollider>().enabled = true;

					fullApples.Add(growApple);
				}
				else
				{
					// An apple that is not yet full goes to the back of the queue, which makes the
					// growth round-robin.
					growingApples.Enqueue(growApple);
				}
			}

			else
			{
				// When nothing is growing, the loop checks again after 5 s.
				yield return new WaitForSeconds(5.0f);
			}
		}
	}
}
