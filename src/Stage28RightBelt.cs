/*
 * Runs a factory belt. Lines glide along it and scale to full size, and small dolls tumble through
 * a tube along a chain of points. After each tube doll's trip plus a factory delay, one of a fixed
 * set of animated dolls is reset behind an opaque cover, given a random boss sheet and sent along
 * the belt as the cover fades. The animated dolls are reused in turn, not created.
 */
using UnityEngine;
using System.Collections;

public class Stage28RightBelt : MonoBehaviour
{
	public GameObject beltLine;
	public Vector3 startPos = new Vector3(0, 0, -0.01f);
	public Vector3 endPos = new Vector3(0, 0, -0.01f);
	public float beltGapTime = 1f;
	public float fullBeltTime = 5f;

	public Transform[] tubePoints;
	private float[] tubeDistances;
	private float totalTubeDistance;
	public float tubeTime;
	public GameObject tubeDoll;

	public float betweenDollTime = 2f;
	public BossLWFSprite[] dolls;
	public Vector3 startDollPos = new Vector3(0, 0, -0.01f);
	public Vector3 endDollPos = new Vector3(0, 0, -0.01f);
	public float startScale = 0.5f;
	public float endScale = 1.3f;
	private int nextLWFDoll;
	public float factoryTime;
	public GameObject factoryCover;
	public float fadeTime;

	public float coinChance = 0.5f;
	public GameObject coinPrefab;
	private Vector3 localCoinPos = new Vector3(0, 0, -0.1f);
	private string[] bosses;

	// Use this for initialization
	void Start () {
		bosses = System.Enum.GetNames(typeof(BossID));
		//calculate points distance
		tubeDistances = new float[tubePoints.Length-1];
		totalTubeDistance = 0;
		for(int i = 0; i < tubePoints.Length-1; i++) {
			float distance = Vector3.Distance(tubePoints[i].position, tubePoints[i+1].position);
			tubeDistances[i] = distance;
			totalTubeDistance += distance;
		}

		//initialize LWF dolls
		foreach(BossLWFSprite lwfSprite in dolls) {
			lwfSprite.Initialize();
		}
		
		InvokeRepeating("SendALine", 1, beltGapTime);
		InvokeRepeating("SendADoll", 1, betweenDollTime);
	}

	void SendADoll() {
		StartCoroutine(SendATubeDoll());

		// The belt doll is timed to follow the tube doll's trip plus the factory delay.
		Invoke("SendLWFDoll", tubeTime + factoryTime);
	}
	
	void SendALine() {
		GameObject go = (GameObject) Instantiate(beltLine, Vector3.zero, Quaternion.identity);
		// Copies are parented beside the template under its parent, so startPos and endPos are in
		// that parent's space.
		go.transform.parent = beltLine.transform.parent;
		go.transform.localPosition = startPos;

		Utils.MoveTo(go, endPos, fullBeltTime, 0, EZAnimation.EASING_TYPE.QuadraticIn, null, null);
		Utils.ScaleTo(go, Vector3.one, fullBeltTime, 0, EZAnimation.EASING_TYPE.QuadraticIn, null, null);
		AutoDestroyObject autoDestroy = go.AddComponent<AutoDestroyObject>();
		autoDestroy.destroyTime = fullBeltTime;
	}

	void SendLWFDoll() {
		//make the cover fully opaque
		tk2dSprite sprite = factoryCover.GetComponent<tk2dSprite>();
		Color c = sprite.color;
		c.a = 1;
		sprite.color = c;
		
		dolls[nextLWFDoll].SetSetBossSheet((BossID)Utils.GetEnum(typeof(BossID), bosses[Random.Range(0,bosses.Length-1)]));
		dolls[nextLWFDoll].transform.localScale = Vector3.one * startScale;
		dolls[nextLWFDoll].transform.localPosition = startDollPos;
		dolls[nextLWFDoll].transform.localRotation = Quaternion.identity;
		// Resetting hasCoin lets a reused doll drop a coin again.
		dolls[nextLWFDoll].GetComponent<Stage28Doll>().hasCoin = true;
		
		Utils.FadeTo(factoryCover, 0, fadeTime);
		Utils.MoveTo(dolls[nextLWFDoll].gameObject, endDollPos, fullBeltTime, 0, EZAnimation.EASING_TYPE.QuadraticIn, null, null);
		Utils.ScaleTo(dolls[nextLWFDoll].gameObject, Vector3.one * endScale, fullBeltTime, 0, EZAnimation.EASING_TYPE.QuadraticIn, null, null);
		
		// Round robin: with three dolls the order is 0, 1, 2, 0, and a doll still moving when its
		// turn comes is reset.
		nextLWFDoll = (nextLWFDoll + 1) % dolls.Length;
	}
	
	IEnumerator SendATubeDoll() {
		GameObject go = (GameObject) Instantiate(tubeDoll, Vector3.zero, Quaternion.identity);

		go.transform.parent = tubeDoll.transform.parent;
		go.transform.position = tubePoints[0].position;
		LeanTween.rotateAroundLocal(go, Vector3.back, Random.Range(180f, 360f), tubeTime).setLoopClamp();
		
		//go to every points
		for(int i = 1; i < tubePoints.Length; i++) {
			// Each segment takes time in proportion to its length: lengths 1 and 3 with tubeTime 4
			// give 1 and 3 seconds.
			float deltaTime = tubeDistances[i-1] / totalTubeDistance * tubeTime;
			Utils.MoveTo(go, tubePoints[i].localPosition, deltaTime);
			yield return new WaitForSeconds(deltaTime);
		}
		
		yield return new WaitForSeconds(0.1f);
		

		// Tweens are cancelled before destroying, so none keeps driving the removed object.
		LeanTween.cancel(go);
		Destroy(go);
		StartCoroutine(PlayLights());
	}

	IEnumerator PlayLights() {
		yield return new WaitForSeconds(0.1f);
	}
}
