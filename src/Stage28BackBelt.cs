/*
 * Spawns copies of a line and a doll as children of this object at a start point. Each copy glides
 * to an end point over fullBeltTime, and AutoDestroyObject removes it when it arrives; lines also
 * rotate to endRotation on the way.
 */
using UnityEngine;

public class Stage28BackBelt : MonoBehaviour
{
	/*
	 * Composition: 
	 * On each point, there are 2 moving objects, line/doll
	 */
	
	private Vector3 dollStartPos;
	private Vector3 dollEndPos;
	
	public GameObject beltLine;
	public GameObject beltDoll;
	
	public Vector3 startPos = new Vector3(0, 0, -0.01f);
	public Vector3 endPos = new Vector3(0, 0, -0.01f);
	public float beltGapTime = 1f;
	public float fullBeltTime = 5f;
	public float endRotation = -30f;

	// Use this for initialization
	void Start () {
		dollStartPos = startPos;
		dollEndPos = endPos;
		// Dolls ride 0.4 units above the line path.
		dollStartPos .y += 0.4f;
		dollEndPos.y += 0.4f;
		
		InvokeRepeating("SendALine", 0, beltGapTime);
		// Dolls come every two line gaps, offset by half a gap so they fall between lines: with a
		// gap of 1, lines leave at 0, 1, 2 seconds and dolls at 0.5, 2.5, 4.5.
		InvokeRepeating("SendADoll", beltGapTime/2.0f, beltGapTime*2.0f);
	}
	
	void SendALine() {
		GameObject go = (GameObject) Instantiate(beltLine, Vector3.zero, Quaternion.identity);
		go.transform.parent = gameObject.transform;
		go.transform.localPosition = startPos;
		
		Utils.MoveTo(go, endPos, fullBeltTime);
		Utils.RotateTo(go, new Vector3(0,0, endRotation), fullBeltTime);
		AutoDestroyObject autoDestroy = go.AddComponent<AutoDestroyObject>();
		autoDestroy.destroyTime = fullBeltTime;
		
	}
	
	void SendADoll() {
		GameObject go = (GameObject) Instantiate(beltDoll, Vector3.zero, Quaternion.identity);
		go.transform.parent = gameObject.transform;
		go.transform.localPosition = dollStartPos;
		
		Utils.MoveTo(go, dollEndPos, fullBeltTime);
		AutoDestroyObject autoDestroy = go.AddComponent<AutoDestroyObject>();
		autoDestroy.destroyTime = fullBeltTime;
	}
}
