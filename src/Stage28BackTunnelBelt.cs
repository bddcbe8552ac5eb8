/*
 * Animates two tunnels that take turns stretching down and shrinking back. Each one releases a
 * doll at its mouth, and the doll slides left and is destroyed. A single endless coroutine does
 * the sequencing: every half of tunnelTime one tunnel retracts while the other extends.
 */
using UnityEngine;
using System.Collections;

public class Stage28BackTunnelBelt : MonoBehaviour
{
	public GameObject tunnelOne;
	private Vector3 t1StartPos;
	private Vector3 t1EndPos;
	public GameObject tunnelTwo;
	private Vector3 t2StartPos;
	private Vector3 t2EndPos;
	private Vector3 smallScale;
	public GameObject doll;
	private Vector3 t1DollStartPos;
	private Vector3 t2DollStartPos;

	public float tunnelTime = 2f;
	public float dollTime = 1.0f;
	// Use this for initialization
	void Start ()
	{
		t1StartPos = tunnelOne.transform.localPosition;
		t1EndPos = t1StartPos;
		// A tunnel extends 0.8 units below its resting local position.
		t1EndPos.y -=  0.8f;
		
		t2StartPos = tunnelTwo.transform.localPosition;
		t2EndPos = t2StartPos;
		t2EndPos.y -= 0.8f;
		
		//doll one relative local pos, the end of tunnel
		t1DollStartPos = t1EndPos;
		// Doll spawn points lie 1.05 below a tunnel's extended end, with small z offsets that
		// differ between the two tunnels.
		t1DollStartPos.y -= 1.05f;
		t1DollStartPos.z += 0.04f;
		
		t2DollStartPos = t2EndPos;
		t2DollStartPos.y -= 1.05f;
		t2DollStartPos.z += 0.06f;
		
		// Tunnel one's starting scale is used as the retracted scale for both tunnels; the
		// extended scale is Vector3.one.
		smallScale = tunnelOne.transform.localScale;
		
		StartCoroutine("Tunnels");
	}
	
	IEnumerator Tunnels() {
		tunnelOne.transform.localPosition = t1StartPos;
		tunnelOne.transform.localScale = smallScale;
		
		// This first extension primes the loop, which begins by retracting tunnel one.
		Utils.MoveTo(tunnelOne, t1EndPos, tunnelTime/2.0f, 0, EZAnimation.EASING_TYPE.QuarticIn, null, null);
		Utils.ScaleTo(tunnelOne, Vector3.one, tunnelTime/2.0f);
		
		yield return new WaitForSeconds(tunnelTime/2.0f);
		
		while(true) {
			
			Utils.MoveTo(tunnelOne, t1StartPos, tunnelTime/2.0f, 0, EZAnimation.EASING_TYPE.QuarticOut, null, null);
			Utils.ScaleTo(tunnelOne, smallScale, tunnelTime/2.0f);
			GameObject doll1 = (GameObject) Instantiate(doll, Vector3.zero, Quaternion.identity);
			doll1.transform.parent = gameObject.transform;
			doll1.transform.localPosition = t1DollStartPos;
			AudioController.instance.PlaySound(SoundEnum.soundHeartPop, 0.01f);
			
			tunnelTwo.transform.localPosition = t2StartPos;
			tunnelTwo.transform.localScale = smallScale;
			
			Utils.MoveTo(tunnelTwo, t2EndPos, tunnelTime/2.0f, 0, EZAnimation.EASING_TYPE.QuadraticIn, null, null);
			Utils.ScaleTo(tunnelTwo, Vector3.one, tunnelTime/2.0f);
			
			//doll1 moving
			yield return new WaitForSeconds(tunnelTime/8.0f);
			Utils.MoveBy(doll1, Vector3.left * 4.0f, dollTime);
			// The doll is destroyed after dollTime, just as its 4-unit slide ends.
			AutoDestroyObject autoDestroy = doll1.AddComponent<AutoDestroyObject>();
			autoDestroy.destroyTime = dollTime;
			yield return new WaitForSeconds(tunnelTime/8.0f * 3.0f);
			
			Utils.MoveTo(tunnelTwo, t2StartPos, tunnelTime/2.0f, 0, EZAnimation.EASING_TYPE.QuarticOut, null, null);
			Utils.ScaleTo(tunnelTwo, smallScale, tunnelTime/2.0f);
			
			GameObject doll2 = (GameObject) Instantiate(doll, Vector3.zero, Quaternion.identity);
			doll2.transform.parent = gameObject.transform;
			doll2.transform.localPosition = t2DollStartPos;
			AudioController.instance.PlaySound(SoundEnum.soundHeartPop, 0.01f);
			
			tunnelOne.transform.localPosition = t1StartPos;
			tunnelOne.transform.localScale = smallScale;
			
			Utils.MoveTo(tunnelOne, t1EndPos, tunnelTime/2.0f, 0, EZAnimation.EASING_TYPE.QuarticIn, null, null);
			Utils.ScaleTo(tunnelOne, Vector3.one, tunnelTime/2.0f);
			
			//doll2 moving
			yield return new WaitForSeconds(tunnelTime/8.0f);
			Utils.MoveBy(doll2, Vector3.left * 4.0f, dollTime);
			AutoDestroyObject autoDestroy2 = doll2.AddComponent<AutoDestroyObject>();
			autoDestroy2.destroyTime = dollTime;
			yield return new WaitForSeconds(tunnelTime/8.0f * 3.0f);
		}
	}
}
