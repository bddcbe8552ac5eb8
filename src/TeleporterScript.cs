/*
 * Opens a teleport beam now and then. PlayTeleportEnum loops forever, waiting 60–120 s by default,
 * then starting PlayBeamDownEnum, leaving the beam open for teleporterStayTime and starting
 * PlayBeamUpEnum. While the beam is open, Update makes its width pulse, except during battle or
 * finisher sequences. The canTeleport flag is kept in sync with BeamScript.
 */
using UnityEngine;
using System.Collections;

public class TeleporterScript : MonoBehaviour 
{
	public GameObject teleporter;

	public float minTimeBetween = 60f;
	public float maxTimeBetween = 120f;
	public float teleporterMoveTime = 1f;
	public float teleporterStayTime = 10f;
	public GameObject beam;
	public float beamMaxY = 125f;
	public float beamMaxX = 10f;
	public float beamCycleTime = 2f;

	private bool canTeleport = false;
	private float sinPos = 0f;
	private BeamScript beamScript;
	private float beamDelta;

	// Use this for initialization
	void Start () 
	{
		beamScript = beam.GetComponent<BeamScript>();
		// This offset makes the pulsing width run from 1 to beamMaxX, which is 1 to 10 with the
		// default 4.5.
		beamDelta = (beamMaxX - 1) / 2;
		StartCoroutine("PlayTeleportEnum");
	}

	void Destroy()
	{
		StopCoroutine("PlayTeleportEnum");
		StopCoroutine("PlayBeamDownEnum");
		StopCoroutine("PlayBeamUpEnum");
	}

	// Update is called once per frame
	void Update () 
	{
		if(canTeleport && !Singleton<BossBattleController>.instance.isDoingBattleSequence && !Singleton<FinisherController>.instance.isDoingFinisherSequence)
		{
			// sinPos is the fraction of the current pulse, so one full sine cycle takes
			// beamCycleTime seconds.
			sinPos += Time.deltaTime / beamCycleTime;
			if(sinPos > 1f)
				sinPos -= 1f;

			float w = Mathf.Sin(Mathf.Deg2Rad * (sinPos * 360));
			beam.transform.localScale = new Vector3((beamDelta * w) + (beamDelta+1), beamMaxY, 1);
		}
	}

	IEnumerator PlayTeleportEnum()
	{
		while(true)
		{
			yield return new WaitForSeconds(Random.Range(minTimeBetween, maxTimeBetween));

			StartCoroutine("PlayBeamDownEnum");

			yield return new WaitForSeconds(teleporterStayTime);

			StartCoroutine("PlayBeamUpEnum");
		}
	}

	IEnumerator PlayBeamDownEnum()
	{
		Vector3 scaleTo = Vector3.one;
		scaleTo.y = beamMaxY;
		Utils.ScaleTo(beam, scaleTo, 0.1f);

		// Teleporting is enabled only after the 0.1 s scale tween has had time to finish.
		yield return new WaitForSeconds(0.15f);
			
		canTeleport = true;
		beamScript.canTeleport = true;
	}

	public void StopBeamEarly()
	{
		StartCoroutine("PlayBeamUpEnum");
	}

	IEnumerator PlayBeamUpEnum()
	{
		// Stopping the down routine first means an early stop during its 0.15 s wait leaves
		// teleporting disabled.
		StopCoroutine("PlayBeamDownEnum");
		canTeleport = false;
		beamScript.canTeleport = false;

		Utils.ScaleTo(beam, Vector3.one, 0.1f);

		yield return new WaitForSeconds(0.1f);
	}
}
