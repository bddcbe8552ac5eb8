/*
 * Animates two coworkers, each with its own loop that idles and then, after 10–25 s, plays one of
 * three reactions or throws an object. The loop runs only while a living local boss exists. After
 * any non-idle animation other than Throw1 finishes, the completion handlers restart that
 * coworker's loop, unless a celebration is running. A throw spawns one of three prefabs and keeps
 * it on the animation's tracked item while Throw1 plays, then launches it with a force. A boss
 * death starts a scripted celebration with alternating reactions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Stage1CoworkerFeature : MonoBehaviour 
{
	public Stage1CoworkerLWF coworker1;
	public Stage1CoworkerLWF coworker2;
	/// <summary>
	/// While set, completion handlers do not restart the loops; Reaction1 completions that arrive
	/// after it clears at the end of Celebrate do restart them.
	/// </summary>
	private bool celebrating = false;

	/// <summary>
	/// Filled in Start with three prefabs loaded from Resources; throws pick one at random.
	/// </summary>
	private List<GameObject> thrownObjectsPrefabs = new List<GameObject>();
	
	private bool allowThrowingObjects = true;
	public void ToggleAllowThrowing(bool allowThrowing)
	{
		allowThrowingObjects = allowThrowing;
	}
	
	void Start ()
	{
		StartCoroutine("WaitAndLoad");
		
		coworker1.animationCompleteDelegate += Coworker1AnimationCompleteHandler;
		// Started by name so the completion handler can stop and restart it by the same name.
		StartCoroutine("WaitAndDoRandomShit1");
		
		coworker2.animationCompleteDelegate += Coworker2AnimationCompleteHandler;
		StartCoroutine("WaitAndDoRandomShit2");

		Singleton<BossController>.instance.bossDeathDelegate += OnBossKill;
		
		thrownObjectsPrefabs.Add(Resources.Load("Prefabs/Stage1/PenCup") as GameObject);
		thrownObjectsPrefabs.Add(Resources.Load("Prefabs/Stage1/Coffee") as GameObject);
		thrownObjectsPrefabs.Add(Resources.Load("Prefabs/Stage1/Stapler") as GameObject);
	}

	private void OnDestroy()
	{
		StopCoroutine("WaitAndLoad");
		StopCoroutine("StopCoroutine");

		StopCoroutine("WaitAndDoRandomShit1");
		StopCoroutine("WaitAndDoRandomShit2");
		StopCoroutine("SpawnAThingAndThrowIt2");
		
		coworker1.animationCompleteDelegate -= Coworker1AnimationCompleteHandler;
		coworker2.animationCompleteDelegate -= Coworker2AnimationCompleteHandler;

		Singleton<BossController>.instance.bossDeathDelegate -= OnBossKill;
	}

	IEnumerator WaitAndLoad()
	{
		yield return null;
	}

	/// <summary>
	/// Every boss death starts the celebration; none of the parameters are used.
	/// </summary>
	private void OnBossKill(string iOwnerID, bool iIsDramaticKill, WeaponID iWeaponID, BodyPart iBodyPart, bool iHadCrown)
	{
		StartCoroutine("Celebrate");
	}

	private IEnumerator Celebrate()
	{
		celebrating = true;

		// Reactions alternate at 0, 0.2, 1.1, 1.4, 2.3 and 2.45 s, with coworker2 first; each is
		// followed by a queued Idle loop.
		coworker2.PlayAnimation(Stage1CoworkerAnimations.Reaction1, LWFAnimationClipType.PlayOnce, 0);
		coworker2.QueueAnimation(Stage1CoworkerAnimations.Idle, LWFAnimationClipType.Loop, 0);

		yield return new WaitForSeconds(0.2f);

		coworker1.PlayAnimation(Stage1CoworkerAnimations.Reaction1, LWFAnimationClipType.PlayOnce, 0);
		coworker1.QueueAnimation(Stage1CoworkerAnimations.Idle, LWFAnimationClipType.Loop, 0);

		yield return new WaitForSeconds(0.9f);

		coworker2.PlayAnimation(Stage1CoworkerAnimations.Reaction1, LWFAnimationClipType.PlayOnce, 0);
		coworker2.QueueAnimation(Stage1CoworkerAnimations.Idle, LWFAnimationClipType.Loop, 0);

		yield return new WaitForSeconds(0.3f);

		coworker1.PlayAnimation(Stage1CoworkerAnimations.Reaction1, LWFAnimationClipType.PlayOnce, 0);
		coworker1.QueueAnimation(Stage1CoworkerAnimations.Idle, LWFAnimationClipType.Loop, 0);

		yield return new WaitForSeconds(0.9f);

		coworker2.PlayAnimation(Stage1CoworkerAnimations.Reaction1, LWFAnimationClipType.PlayOnce, 0);
		coworker2.QueueAnimation(Stage1CoworkerAnimations.Idle, LWFAnimationClipType.Loop, 0);

		yield return new WaitForSeconds(0.15f);

		coworker1.PlayAnimation(Stage1CoworkerAnimations.Reaction1, LWFAnimationClipType.PlayOnce, 0);
		coworker1.QueueAnimation(Stage1CoworkerAnimations.Idle, LWFAnimationClipType.Loop, 0);

		celebrating = false;
	}

	private IEnumerator WaitAndDoRandomShit1()
	{
		yield return new WaitForSeconds(Random.Range(0.0f, 0.1f));
		coworker1.PlayAnimation(Stage1CoworkerAnimations.Idle, LWFAnimationClipType.Loop, 0);

		yield return new WaitForSeconds(Random.Range(10.0f, 25.0f));

		BossScript boss = Singleton<BossController>.instance.GetLocalBoss();
		// With no boss or a dead boss, the loop restarts: it replays Idle and waits another 10–25
		// s.
		if (boss == null || boss.bossDead)
		{
			StartCoroutine("WaitAndDoRandomShit1");
		}
		else
		{
			// 0.15 wide bands give each reaction a 15% chance and the throw 55%; for example, 0.2
			// plays Reaction2 and 0.5 throws.
			float choice = Random.value;
			
			// After a reaction this coroutine ends; the next loop is started by the completion
			// handler when the reaction finishes.
			if (choice < 0.15f)
			{
				// Reaction1
				coworker1.PlayAnimation(Stage1CoworkerAnimations.Reaction1, LWFAnimationClipType.PlayOnce, 0);
			}
			else if (choice < 0.30f)
			{
				// Reaction2
				coworker1.PlayAnimation(Stage1CoworkerAnimations.Reaction2, LWFAnimationClipType.PlayOnce, 0);
			}
			else if (choice < 0.45f)
			{
				// Reaction3
				coworker1.PlayAnimation(Stage1CoworkerAnimations.Reaction3, LWFAnimationClipType.PlayOnce, 0);
			}
			else
			{
				// Throw!
				if (allowThrowingObjects)
				{
					ThrowAThing1();
				}
				else
				{
					// With throwing disabled, a throw roll simply starts the loop again.
					StartCoroutine("WaitAndDoRandomShit1");
				}
			}
		}
	}

	protected void ThrowAThing1()
	{
		coworker1.PlayAnimation(Stage1CoworkerAnimations.Throw1, LWFAnimationClipType.PlayOnce, 0);
		// Throw2 is queued after Throw1; the handler ignores Throw1 completion, so Throw2
		// finishing is what restarts the loop.
		coworker1.QueueAnimation(Stage1CoworkerAnimations.Throw2, LWFAnimationClipType.PlayOnce, 0);

		StartCoroutine(SpawnAThingAndThrowIt1());
	}

	
	private IEnumerator SpawnAThingAndThrowIt1()
	{
		yield return null;

		GameObject thing = GameObject.Instantiate(thrownObjectsPrefabs[Random.Range(0, thrownObjectsPrefabs.Count)]) as GameObject;
		
		while (coworker1.currentAnimation == "Throw1")
		{
			// The tracked item position is scaled by 10 into an offset from the coworker; a zero
			// position ends the follow early and launches from the last spot.
			Vector3 trackedPos = 10.0f * coworker1.GetTrackedItemPosition();

			if (trackedPos == Vector3.zero)
			{
				break;
			}

			// The object can be destroyed during the follow, so it is checked each frame before it
			// is moved.
			if (thing != null)
			{
				thing.transform.position = coworker1.transform.position + trackedPos;
				thing.transform.rotation = Quaternion.Euler(coworker1.GetTrackeItemRotation());
			}
			
			yield return null;
		}

		if (thing != null)
		{
			thing.GetComponent<Stage1ThrownWeapon>().InitWeapon(1);
			// Depth is fixed at -0.5 before launch regardless of where tracking left it.
			thing.transform.position = new Vector3(thing.transform.position.x, thing.transform.position.y, -0.5f);
			// Force magnitude 600–800 along (1, 3, 0); 700 gives (700, 2100, 0), applied as
			// acceleration so the object's mass has no effect.
			thing.GetComponent<Rigidbody>().AddForce(Random.Range(600.0f, 800.0f) * new Vector3(1.0f, 3.0f, 0.0f), ForceMode.Acceleration);
		}
	}

	protected void Coworker1AnimationCompleteHandler(string animationEnum)
	{
		// Idle loops without end and Throw1 always has Throw2 queued behind it, so only reactions
		// and Throw2 restart the loop; stopping first keeps a single running instance.
		if (!celebrating && animationEnum != Stage1CoworkerAnimations.Idle.ToString() && animationEnum != Stage1CoworkerAnimations.Throw1.ToString())
		{
			StopCoroutine("WaitAndDoRandomShit1");
			StartCoroutine("WaitAndDoRandomShit1");
		}
	}

	
	private IEnumerator WaitAndDoRandomShit2()
	{
		yield return new WaitForSeconds(Random.Range(0.0f, 0.3f));
		coworker2.PlayAnimation(Stage1CoworkerAnimations.Idle, LWFAnimationClipType.Loop, 0);

		yield return new WaitForSeconds(Random.Range(10.0f, 25.0f));
		
		BossScript boss = Singleton<BossController>.instance.GetLocalBoss();
		if (boss == null || boss.bossDead)
		{
			StartCoroutine("WaitAndDoRandomShit2");
		}
		else
		{
			float choice = Random.value;
			
			if (choice < 0.15f)
			{
				// Reaction1
				coworker2.PlayAnimation(Stage1CoworkerAnimations.Reaction1, LWFAnimationClipType.PlayOnce, 0);
			}
			else if (choice < 0.30f)
			{
				// Reaction2
				coworker2.PlayAnimation(Stage1CoworkerAnimations.Reaction2, LWFAnimationClipType.PlayOnce, 0);
			}
			else if (choice < 0.45f)
			{
				// Reaction3
				coworker2.PlayAnimation(Stage1CoworkerAnimations.Reaction3, LWFAnimationClipType.PlayOnce, 0);
			}
			else
			{
				// Throw!
				if (allowThrowingObjects)
				{
					ThrowAThing2();
				}
				else
				{
					StartCoroutine("WaitAndDoRandomShit2");
				}
			}
		}
	}

	protected void ThrowAThing2()
	{
		coworker2.PlayAnimation(Stage1CoworkerAnimations.Throw1, LWFAnimationClipType.PlayOnce, 0);
		coworker2.QueueAnimation(Stage1CoworkerAnimations.Throw2, LWFAnimationClipType.PlayOnce, 0);
		
		// Started by name so OnDestroy can stop it by name.
		StartCoroutine("SpawnAThingAndThrowIt2");
	}
	

	private IEnumerator SpawnAThingAndThrowIt2()
	{
		yield return null;
		
		GameObject thing = GameObject.Instantiate(thrownObjectsPrefabs[Random.Range(0, thrownObjectsPrefabs.Count)]) as GameObject;
		
		while (coworker2.currentAnimation == "Throw1")
		{
			if (thing == null)
			{
				// If the object is destroyed while following the animation, the coroutine ends
				// without launching anything.
				yield break;
			}

			// Coworker2 scales its tracked position by 8 rather than 10.
			Vector3 trackedPos = 8.0f * coworker2.GetTrackedItemPosition();

			if (trackedPos == Vector3.zero)
			{
				break;
			}
			
			thing.transform.position = coworker2.transform.position + trackedPos;
			thing.transform.rotation = Quaternion.Euler(coworker2.GetTrackeItemRotation());
			
			yield return null;
		}

		// InitWeapon is called only when the prefab has that component.
		if (thing.GetComponent<Stage1ThrownWeapon>() != null)
		{
			thing.GetComponent<Stage1ThrownWeapon>().InitWeapon(1);
		}

		thing.transform.position = new Vector3(thing.transform.position.x, thing.transform.position.y, -0.5f);

		// The integer overload excludes 800, so the force factor is 600–799.
		thing.GetComponent<Rigidbody>().AddForce((float)Random.Range(600, 800) * new Vector3(1.0f, 3.0f, 0.0f), ForceMode.Acceleration);
	}

	
	protected void Coworker2AnimationCompleteHandler(string animationEnum)
	{
		// Same restart rule as coworker1, applied to coworker2's loop.
		if (!celebrating && animationEnum != Stage1CoworkerAnimations.Idle.ToString() && animationEnum != Stage1CoworkerAnimations.Throw1.ToString())
		{
			StopCoroutine("WaitAndDoRandomShit2");
			StartCoroutine("WaitAndDoRandomShit2");
		}
	}
}
