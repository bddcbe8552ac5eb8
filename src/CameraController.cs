/*
 * Drives three camera effects: a slowed-time kill cam that zooms toward a body part and back,
 * stacking screen shakes, and a white flash that fades out. The kill cam runs as two repeating
 * invokes, with zoom-in handing off to zoom-out once the size reaches endSize. Shakes share a
 * counter, so the first saves the camera position and the last restores it.
 */
using System.Collections;
using UnityEngine;

public class CameraController : Singleton<CameraController> {

	public Camera camToMod;
	private Vector3 originalCameraPosition;
	private Vector3 initCameraPosition;

	[Header("Kill Cam Variables")]
	public float timeTilReset = 2;//in secs
	public float timePerZoom = 0.001f;//in secs
	public float zoomInSpeed = 0.005f;
	public float zoomOutSpeed = 0.05f;
	private float originalSize;
	public float slowDownRate = 0.5f;

	private BodyPart zoomBodyPart;

	public tk2dSprite darkBorder;
	private GameObject focusBorder;

	private int isShaking;
	private Vector3 originalCamPos;

	[Header("Kill Cam Variables")]
	public tk2dSprite whiteScreenPrefab;
	private tk2dSprite whiteScreen;
	public float fadeTime = 1;
	private Color transparencyColor;
	
	//minz is start
	private float initSize = 5;
	//maxz is last
	private float endSize = 3; 

	private float initClampX;
	private float initClampY;

	private bool isEnded = false;

	public float chanceOfKillCam = 0.5f;

	public void Start () {
		if (camToMod == null) {
			camToMod = Camera.main;
		}
		// The starting size becomes initSize, which zoom-out returns to.
		initCameraPosition = camToMod.transform.position;
		initSize = camToMod.orthographicSize;
	}

	public void ActivateKillCam (BodyPart bodyPartZoom) {
		// The kill cam runs only with one player, outside a finisher sequence, and with
		// probability chanceOfKillCam; at 0.5 it skips about half of the kills.
		if (MultiplayerController.instance.playerCount > 1 || FinisherController.instance.isDoingFinisherSequence || UnityEngine.Random.value > chanceOfKillCam) {
			return;
		}
		isEnded = false;
		focusBorder = Instantiate(darkBorder.gameObject) as GameObject;
		focusBorder.transform.parent = camToMod.transform;
		zoomBodyPart = bodyPartZoom;
		originalCameraPosition = camToMod.transform.position;
		originalSize = camToMod.orthographicSize;
		InvokeRepeating("KillCamZoomIn",0,timePerZoom);
		Time.timeScale = slowDownRate;
	}

	private void KillCamZoomIn () {

		// normalizedTime is 1 at initSize and 0 at endSize. With sizes 5 and 3, a size of 4 gives
		// 0.5, so the camera may follow the body part up to ±1.75 in x and ±1 in y, while at size
		// 5 it stays at 0,0.
		float normalizedTime = (camToMod.orthographicSize-endSize)/(initSize-endSize);
		float xClampVal = Mathf.Lerp(3.5f, 0, normalizedTime);
		float yClampVal = Mathf.Lerp(2, 0, normalizedTime);
		if(!isEnded) {
			
			camToMod.orthographicSize -= zoomInSpeed;
			// The border scales from 1.5 at the start size down to 0.8 at full zoom.
			focusBorder.transform.localScale = (Vector3.right + Vector3.up) *Mathf.Lerp(0.8f,1.5f , normalizedTime) + Vector3.forward;
			focusBorder.transform.localPosition = Vector3.forward*1;
		}
		camToMod.transform.position = new Vector3( Mathf.Clamp(zoomBodyPart.transform.position.x,-xClampVal, xClampVal), 
											 Mathf.Clamp(zoomBodyPart.transform.position.y,-yClampVal, yClampVal), 
			                                 Camera.main.transform.position.z);
		// At endSize the zoom-in stops, the camera snaps back to its saved position, the border
		// hides and normal time resumes before zoom-out begins.
		if (Camera.main.orthographicSize <= endSize && !isEnded) {
			CancelInvoke("KillCamZoomIn");
			InvokeRepeating("KillCamZoomOut",0,timePerZoom);
			camToMod.transform.position = originalCameraPosition;
			focusBorder.SetActive(false);
			Time.timeScale = 1f;
			isEnded = false;

		}
	}

	private void ResetKillCam () {
		CancelInvoke("KillCamZoom");
		Destroy(focusBorder);
		camToMod.transform.position = originalCameraPosition;
		camToMod.orthographicSize = originalSize;
		Time.timeScale = 1f;
	}

	private void KillCamZoomOut () {
		float normalizedTime = (camToMod.orthographicSize-initSize)/(endSize-initSize);
		if(!isEnded) {
			
			camToMod.orthographicSize += zoomOutSpeed;
			
		}
		// The size grows by zoomOutSpeed per tick until it reaches initSize, then it is set to
		// exactly initSize and the repeat is cancelled.
		if (Camera.main.orthographicSize >= initSize && !isEnded) {
			camToMod.orthographicSize = initSize;
			CancelInvoke("KillCamZoomOut");
			isEnded = true;
		}
	}

	public void ShakeCamera ( float duration, float magnitude ) {
		StartCoroutine(Shake(duration, magnitude));
	}

	private IEnumerator Shake (float duration, float magnitude) {
		float elapsed = 0.0f;

		// With nested shakes, only the first saves the position and only the last to finish
		// restores it.
		if (isShaking <= 0) {
			originalCamPos = Camera.main.transform.position;
			isShaking = 0;
		}
		isShaking++;
		while (elapsed < duration) {
			elapsed += Time.deltaTime;

			float percentComplete = elapsed / duration;
			// The damper holds 1 for the first 75% of the duration, then falls linearly to 0; at
			// 87.5% it is 0.5.
			float damper = 1.0f - Mathf.Clamp ( 4.0f * percentComplete - 3.0f, 0.0f, 1.0f );

			float x = Random.value * 2.0f - 1.0f;
			float y = Random.value * 2.0f - 1.0f; 
			x *= magnitude * damper;
			y *= magnitude * damper;

			// Offsets are placed around world x,y of 0, keeping only z from the saved position.
			Camera.main.transform.position = new Vector3(x, y, originalCamPos.z);

			yield return null;
		}
		isShaking--;
		if (isShaking <= 0) {
			Camera.main.transform.position = originalCamPos;
			isShaking = 0;
		}
	}

	public void ScreenBlind () {
		GameObject t_go = (GameObject)GameObject.Instantiate(whiteScreenPrefab.gameObject, this.transform.position, Quaternion.identity);
		t_go.transform.position = new Vector3(-15,15,-5);
		whiteScreen = t_go.GetComponent<tk2dSprite>();
		transparencyColor = Color.white;
		whiteScreen.GetComponent<tk2dSprite>().color = transparencyColor;

		StartCoroutine(ReduceTransparency(0.0f, fadeTime));
	}
	
	private IEnumerator ReduceTransparency (float aValue, float aTime) {
		// The sprite is captured on entry, so overlapping flashes each fade and destroy their own
		// sprite even after whiteScreen is overwritten.
		tk2dSprite t_screen = whiteScreen;
		Color t_color = transparencyColor;
		float t = 0.0f;
		while (t < 1.0f) {
				t_color.a = Mathf.Lerp(1f,aValue, t);
				t_screen.color = t_color;
			
			if (t_color.a <= 0) {
				StopCoroutine("ReduceTransparency");
				break;
			}
			yield return null;
			// t advances by deltaTime/aTime, so alpha moves from 1 to aValue over about aTime
			// seconds.
			t += Time.deltaTime / aTime;
		}
		t_color.a = aValue;
		t_screen.color = t_color;
		Destroy(t_screen.gameObject);
	}
}
