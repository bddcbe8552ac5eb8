/*
 * Draws a three-strand wavy beam from a gun to whatever a touch drag aims at, with particles and a
 * looping sound while the touch lasts. Start sizes each strand's node array and LineRenderer from
 * its node count and zeroes every node, so it must run before TouchAction. On Began, TouchAction
 * resets all nodes, shows both particle systems and starts the loop sound; on Moved, it raycasts,
 * advances each strand's swinging amplitude and eases the nodes toward a new sine shape; on Ended,
 * it hides the particles and lets the sound stop looping. Node arrays persist between Moved calls,
 * so each frame's shape blends from the previous one.
 */
using UnityEngine;

public class GhostBusterGunWeaponManager : GunWeaponManager {

	public LineRenderer mainlr;
	public int mainNodeCount;
	public float mainAmpStep = 0.1f;
	public float mainCycles = 2;
	/// <summary>
	/// Needs at least four entries, one for each quarter of the beam's length; the second and third
	/// amplitude arrays follow the same rule.
	/// </summary>
	public float[] mainAmp;
	Vector3[] mainNodes; 
	
	/// <summary>
	/// The percent swings by mainAmpStep per Moved call until its size reaches 1, then reverses.
	/// With step 0.1, it climbs from 0 to about 1 in ten calls and then falls toward -1, flipping
	/// the wave's side.
	/// </summary>
	bool mainAmpUp = true;
	float mainAmpPercent = 0f;

	public LineRenderer secondlr;
	public int secondNodeCount;
	public float secondAmpStep = 0.1f;
	public float secondCycles = 2;
	public float[] secondAmp;
	Vector3[] secondNodes;
	bool secondAmpUp = true;
	float secondAmpPercent = 0f;
	
	public LineRenderer thirdlr;
	public int thirdNodeCount;
	public float thirdAmpStep = 0.1f;
	public float thirdCycles = 2;
	public float[] thirdAmp;
	Vector3[] thirdNodes;
	/// <summary>
	/// Defaults to false, so the third strand first swings negative while the other two swing
	/// positive.
	/// </summary>
	bool thirdAmpUp;
	float thirdAmpPercent = 0f;


	public ParticleSystem basePS;
	public ParticleSystem hitPS;

	public AudioClip loopSound;
	AudioSource shotSound;

	public void Start () {

		// Counts need at least two nodes, because TouchAction spaces nodes by distance / (count -
		// 1).
		mainNodes = new Vector3[mainNodeCount];
		secondNodes = new Vector3[secondNodeCount];
		thirdNodes = new Vector3[thirdNodeCount];

		mainlr.SetVertexCount(mainNodeCount);
		secondlr.SetVertexCount(secondNodeCount);
		thirdlr.SetVertexCount(thirdNodeCount);

		for(int i = 0; i < mainNodeCount; i++) {
			mainNodes[i] = Vector3.zero;
			mainlr.SetPosition(i, mainNodes[i]);
		}
		
		for(int i = 0; i < secondNodeCount; i++) {
			secondNodes[i] = Vector3.zero;
			secondlr.SetPosition(i, secondNodes[i]);
		}
		
		for(int i = 0; i < thirdNodeCount; i++) {
			thirdNodes[i] = Vector3.zero;
			thirdlr.SetPosition(i, thirdNodes[i]);
		}


	}

	public override void TouchAction (TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 position) {	

		base.TouchAction(touchedObject, touchIndex, touchType, position);

		if(touchType == TouchType.Began) { 
			for(int i = 0; i < mainNodeCount; i++) {
				mainNodes[i] = Vector3.zero;
				mainlr.SetPosition(i, mainNodes[i]);
			}
			
			for(int i = 0; i < secondNodeCount; i++) {
				secondNodes[i] = Vector3.zero;
				secondlr.SetPosition(i, secondNodes[i]);
			}
			
			for(int i = 0; i < thirdNodeCount; i++) {
				thirdNodes[i] = Vector3.zero;
				thirdlr.SetPosition(i, thirdNodes[i]);
			}
			
			basePS.gameObject.SetActive(true);
			hitPS.gameObject.SetActive(true);

			// Ending the old loop lets an earlier clip finish rather than repeat forever once
			// shotSound is replaced.
			if(shotSound != null) {
				shotSound.loop = false;
			}
			shotSound = AudioController.instance.PlaySound( loopSound, gameObject );
			shotSound.loop = true;

		}
		else if(touchType == TouchType.Moved) { 
			// The ray starts at the touch point moved onto recoilOrigin's z plane and points
			// toward recoilOrigin. It reaches at most 20 units and hits only the Wall and BodyPart
			// layers. On a miss, the nodes keep their last positions.
			Vector3 origin = position;
			origin.z = recoilOrigin.z;
			Vector3 direction = recoilOrigin - origin;

			LayerMask mask = ((1 << LayerMask.NameToLayer("Wall")) | (1 << LayerMask.NameToLayer("BodyPart")));
			RaycastHit hit;

			if(Physics.Raycast(origin, direction, out hit, 20, mask)) {
               	// Measured in x and y only. Example: a hit at (0, 6) with the gun at (0, 0) gives
               	// 6 - 1 = 5.
               	float distance = Vector2.Distance(hit.point, transform.position) - 1; //minus spark head

				if(mainAmpUp) {
					mainAmpPercent += mainAmpStep;
				}
				else {
					mainAmpPercent -= mainAmpStep;
				}
				if(Mathf.Abs(mainAmpPercent) >= 1) {
					mainAmpUp = !mainAmpUp;
				}

				if(secondAmpUp) {
					secondAmpPercent += secondAmpStep;
				}
				else {
					secondAmpPercent -= secondAmpStep;
				}
				if(Mathf.Abs(secondAmpPercent) >= 1) {
					secondAmpUp = !secondAmpUp;
				}

				if(thirdAmpUp) {
					thirdAmpPercent += thirdAmpStep;
				}
				else {
					thirdAmpPercent -= thirdAmpStep;
				}
				if(Mathf.Abs(thirdAmpPercent) >= 1) {
					thirdAmpUp = !thirdAmpUp;
				}

				Vector3 tempVect = Vector3.zero;
				// Nodes run along local y from 0 to distance. Example: distance 5 with 11 nodes
				// gives spacing 0.5, and the last node is at y = 5.
				float nodeDistance = distance / ((float)mainNodeCount - 1);
				for(int i = 0; i < mainNodeCount; i++) {
					tempVect.y = nodeDistance * i;
					
					float normalizedDist = tempVect.y / distance;
					// normalizedDist runs from 0 to 1, so the strand holds mainCycles full sine
					// periods. With 2 cycles, the node at 0.125 gets sin(90°) = 1.
					float wave = Mathf.Sin(Mathf.Deg2Rad * (normalizedDist * ((float)mainCycles) * 360));

					// The beam's four quarters each use their own amplitude. A node at 0.3 uses
					// mainAmp[1].
					if(normalizedDist < 0.25f) {
						tempVect.x = wave * mainAmp[0] * mainAmpPercent;
					}
					else if(normalizedDist < 0.5f) {
						tempVect.x = wave * mainAmp[1] * mainAmpPercent;
					}
					else if(normalizedDist < 0.75f) {
						tempVect.x = wave * mainAmp[2] * mainAmpPercent;
					}
					else {
						tempVect.x = wave * mainAmp[3] * mainAmpPercent;
					}

					// Moving 10% of the way toward the target on each call smooths the strand; z
					// is always 0.
					Vector3 newPos = new Vector3(Mathf.Lerp(mainNodes[i].x, tempVect.x, 0.1f),
					                             Mathf.Lerp(mainNodes[i].y, tempVect.y, 0.1f), tempVect.z);
					
					mainNodes[i] = newPos;
					mainlr.SetPosition(i, mainNodes[i]);
					
				}

				tempVect = Vector3.zero;
				nodeDistance = distance / ((float)secondNodeCount - 1);
				for(int i = 0; i < secondNodeCount; i++) {
					tempVect.y = nodeDistance * i;
					
					float normalizedDist = tempVect.y / distance;
					float wave = Mathf.Sin(Mathf.Deg2Rad * (normalizedDist * ((float)secondCycles) * 360));
					
					if(normalizedDist < 0.25f) {
						tempVect.x = wave * secondAmp[0] * secondAmpPercent;
					}
					else if(normalizedDist < 0.5f) {
						tempVect.x = wave * secondAmp[1] * secondAmpPercent;
					}
					else if(normalizedDist < 0.75f) {
						tempVect.x = wave * secondAmp[2] * secondAmpPercent;
					}
					else {
						tempVect.x = wave * secondAmp[3] * secondAmpPercent;
					}

					// Node 0 gets no jitter, so the strand's start stays near the origin. Its wave
					// is sin(0) = 0 and its y eases toward 0.
					if(i != 0) {
						// A coin flip nudges x by ±0.1. Unlike the main strand, x is set directly
						// with no easing, so these strands flicker.
						if(Random.value > 0.5f) {
							tempVect.x += 0.1f;
						}
						else {
							tempVect.x -= 0.1f;
						}
						
						if(Random.value > 0.5f) {
							tempVect.y += 0.1f;
						}
						else {
							tempVect.y -= 0.1f;
						}
					}
					
					Vector3 newPos = new Vector3(tempVect.x,
					                             Mathf.Lerp(secondNodes[i].y, tempVect.y, 0.1f), tempVect.z);
					
					secondNodes[i] = newPos;
					secondlr.SetPosition(i, secondNodes[i]);
					
				}

				tempVect = Vector3.zero;
				nodeDistance = distance / ((float)thirdNodeCount - 1);
				for(int i = 0; i < thirdNodeCount; i++) {
					tempVect.y = nodeDistance * i;
					
					float normalizedDist = tempVect.y / distance;
					float wave = Mathf.Sin(Mathf.Deg2Rad * (normalizedDist * ((float)thirdCycles) * 360));
					
					if(normalizedDist < 0.25f) {
						tempVect.x = wave * thirdAmp[0] * thirdAmpPercent;
					}
					else if(normalizedDist < 0.5f) {
						tempVect.x = wave * thirdAmp[1] * thirdAmpPercent;
					}
					else if(normalizedDist < 0.75f) {
						tempVect.x = wave * thirdAmp[2] * thirdAmpPercent;
					}
					else {
						tempVect.x = wave * thirdAmp[3] * thirdAmpPercent;
					}

					if(i != 0) {
						if(Random.value > 0.5f) {
							tempVect.x += 0.1f;
						}
						else {
							tempVect.x -= 0.1f;
						}
						
						if(Random.value > 0.5f) {
							tempVect.y += 0.1f;
						}
						else {
							tempVect.y -= 0.1f;
						}
					}
					
					Vector3 newPos = new Vector3(tempVect.x,
					                             Mathf.Lerp(thirdNodes[i].y, tempVect.y, 0.1f), tempVect.z);
					
					thirdNodes[i] = newPos;
					thirdlr.SetPosition(i, thirdNodes[i]);
					
				}

				// Moves the hit particles to the main strand's last node, the end of the beam.
				hitPS.transform.localPosition = mainNodes[mainNodeCount - 1];
			}
		}
		else if(touchType == TouchType.Ended) {
			// Hides the beam effects. The sound stops once its current pass ends, since looping is
			// turned off.
			basePS.gameObject.SetActive(false);
			hitPS.gameObject.SetActive(false);

			if(shotSound != null) {
				shotSound.loop = false;
			}
		}
	}
}
