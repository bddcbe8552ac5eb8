/*
 * Draws a beam from the hero's head to the local boss's head every frame and keeps the hit
 * particles just off the boss's head. Start deactivates the object, so it stays hidden until
 * something activates it.
 */
using System;
using UnityEngine;

public class LineAttackScript : MonoBehaviour {
	
	public GameObject heroHeadPos;
	private LineRenderer line;
	public ParticleSystem attackParticles;
	
	private BossScript currentBoss;
	
	
	void Start() {
		line = GetComponent<LineRenderer>();
		currentBoss = BossController.instance.GetLocalBoss ();
		line.SetPosition (0, Vector3.zero);
		line.SetPosition(1, Vector3.zero);
		gameObject.SetActive (false);
	}
	
	void OnEnable() {
		// Retries the boss lookup if Start found no boss.
		if (currentBoss == null) {
			currentBoss = BossController.instance.GetLocalBoss ();	
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		if (currentBoss != null && heroHeadPos != null) {
			line.SetPosition (0, heroHeadPos.transform.position);
			line.SetPosition(1, currentBoss.head.transform.position);
			attackParticles.gameObject.transform.position = currentBoss.head.transform.position + Vector3.forward * 0.3f + Vector3.left * 0.4f + Vector3.up * 0.4f;
		}
	}
	

	public void RandomizeColor() {
		Color c = new Color(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), 1);
		// Relies on the LineRenderer fetched in Start.
		line.SetColors(c, c);
		attackParticles.startColor = c;
	}
	
}
