/*
 * Sets up the stage's ambient motion. The main platform shield bobs with a looping tween, and each
 * cloud drifts back and forth across the stage forever. FloatCloud places a cloud at x -12 or 12
 * with a random height, speed and delay, and tweens it to the opposite border. It passes itself
 * and the cloud as the completion callback, so the next crossing starts straight away.
 */
using UnityEngine;
using System;

public class Stage26Script : StageScript {

	private readonly float borderX = 12f;

	[Serializable]
	public struct Stage26FloatingObject {
		public GameObject gameObject;
		public Vector3 localPosition;
		public float hoverYMagnitude;
		public float hoverInterval;
	}

	public Stage26FloatingObject mainPlatformShield;

	public GameObject[] clouds;
	public float cloudMinY;
	public float cloudMaxY;
	public float cloudMinXSpeed;
	public float cloudMaxXSpeed;
	public float cloudWaitMin;
	public float cloudWaitMax;

	public override void Start () {
		base.Start();

		LeanTween.moveLocalY(mainPlatformShield.gameObject, mainPlatformShield.gameObject.transform.localPosition.y + mainPlatformShield.hoverYMagnitude, mainPlatformShield.hoverInterval/2).setLoopPingPong();
		foreach (GameObject cloud in this.clouds) {
			this.FloatCloud(cloud);
		}
	}
	
	/// <summary>
	/// Takes object because LeanTween's setOnComplete hands back the stored parameter as object.
	/// </summary>
	private void FloatCloud(object cloudObj) {
		GameObject cloud = (GameObject)cloudObj;
		bool startLeft = UnityEngine.Random.value <= 0.5f;

		float y = UnityEngine.Random.Range(this.cloudMinY, this.cloudMaxY);
		float xSpeed = UnityEngine.Random.Range(this.cloudMinXSpeed, this.cloudMaxXSpeed);
		float wait = UnityEngine.Random.Range(this.cloudWaitMin, this.cloudWaitMax);

		// Starts at the left border (-12) or the right border (12), each with even chance.
		Vector3 startPos = new Vector3(this.borderX * (startLeft ? -1 : 1), y, 0);
		cloud.transform.localPosition = startPos;

		// The duration is distance over speed; 24 units at speed 4 take 6 s.
		LeanTween.moveLocalX(cloud, startPos.x * -1, this.borderX * 2 / xSpeed).setDelay(wait).setOnComplete(FloatCloud, cloudObj);
	}
}
