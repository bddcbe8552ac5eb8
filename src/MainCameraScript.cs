/*
 * Camera effects singleton. Update shakes the camera by a new random x/y offset each frame with
 * linearly decaying strength. A wobble coroutine tilts and zooms in three held steps, then
 * restores the position and zoom captured two frames after Start. Splatter prefabs are spawned on
 * screen, faded by FadeScript after an optional delay, and destroyed once the fade has had time to
 * finish.
 */
using UnityEngine;
using System.Collections;
using System;

public class MainCameraScript : Singleton<MainCameraScript>
{
	protected float shakeDecay;
	protected float shakeIntensity;
	
	protected Vector3 currentShakeVector;
	
	public bool isShaking
	{
		get;
		protected set;
	}
	
	protected Vector3 cameraPosition;
	
	protected float cameraZoom;

    private bool isWobblingCamera = false;
	
	void Update () 
	{
		if ( isShaking == true )
		{
			if (shakeIntensity > 0)
			{
                // The previous offset is removed before the new one is added, so the camera never
                // drifts from its base position.
                transform.position -= currentShakeVector;

                currentShakeVector = UnityEngine.Random.insideUnitSphere * shakeIntensity;
                currentShakeVector.z = 0;
                
                transform.position += currentShakeVector;

                // Decay is per frame, not per second: intensity 1 with decay 0.1 shakes for about
                // ten frames.
                shakeIntensity -= shakeDecay;
            }
          	else
			{
				StopShake();
			}
		}
    }
	
	void Start () 
	{
        StartCoroutine(SetUpCameraDefaults());
    }
    IEnumerator SetUpCameraDefaults()
    {
        // Two frames pass before the defaults are captured, so StopCameraWobbles restores the
        // position and zoom from that moment.
        yield return null;
        yield return null;

        cameraPosition = transform.position;
        cameraZoom = this.gameObject.GetComponent<Camera>().orthographicSize;
    }
	
	public void shakeCamera(float iShakeIntensity, float iShakeDecay)
	{
		if ( isShaking == false )
		{
			// When already shaking, the current offset is kept so the next Update can subtract it.
			currentShakeVector = Vector3.zero;
		}
			
        shakeIntensity = iShakeIntensity;
        shakeDecay = iShakeDecay;
        isShaking = true;
	}
	
	public void StopShake()
	{
		isShaking = false;
		
		transform.position -= currentShakeVector;
		currentShakeVector = Vector3.zero;
		
		shakeIntensity = 0;
		// decay is reset to 1.
		shakeDecay = 1;
	}

    public void StartCameraWobbles( float dankness )
    {
        // A second call during a wobble is ignored, including its dankness.
        if ( isWobblingCamera == true )
        {
            return;
        }

        isWobblingCamera = true;
        StartCoroutine( DoCameraWobbles (dankness, this.gameObject.GetComponent<Camera>()) );
    }

    private void StopCameraWobbles()
    {
        transform.rotation = Quaternion.identity;
        transform.position = cameraPosition;
        this.gameObject.GetComponent<Camera>().orthographicSize = cameraZoom;
        isWobblingCamera = false;
    }

    private IEnumerator DoCameraWobbles( float dankness, Camera mainCamera )
    {
        // Scales the tilt: dankness 75 gives up to ±15° on step 1 and ±30° on step 2; step 0 is
        // untilted and unzoomed.
        float danknessModifier = dankness / 75;

        for ( int decColour = 0; decColour < 3; decColour++ )
        {
            int incColour = decColour == 2 ? 0 : decColour + 1;

            transform.rotation = Quaternion.Euler (0, 0, decColour * danknessModifier * UnityEngine.Random.Range (-15.0f, 15.0f));
            mainCamera.orthographicSize = cameraZoom - decColour * UnityEngine.Random.Range( 0.7f, 1.0f );
            // i runs 17, 34, … 238, so each step is held for 14 frames, 42 in all.
            for ( int i = 17; i < 255; i += 17 )
            {
                yield return null;
            }
        }

        StopCameraWobbles ();
    }

    public void AddSplatterOnScreen( GameObject iPrefab, float iFadeTime, float iDelayTime, Vector2 iPostion, float iRadius, bool iRndRotation = true )
    {
        Vector3 spwanPoint = (Vector3)iPostion;

        // The offset falls in a square of side 2 × iRadius around the position.
        if ( iRadius != 0.0f )
        {
            spwanPoint.x += UnityEngine.Random.Range (-iRadius, iRadius);
            spwanPoint.y += UnityEngine.Random.Range (-iRadius, iRadius);
        }

        // Fixed depth for every splatter.
        spwanPoint.z = -10;

        Quaternion spawnRot = Quaternion.identity;
        if (iRndRotation)
        {
            // Integer Range excludes 360, so angles are whole degrees from 0 to 359.
            spawnRot.eulerAngles = new Vector3 (0, 0, (float)UnityEngine.Random.Range (0, 360));
        }

        GameObject splatter = GameObject.Instantiate( iPrefab, spwanPoint, spawnRot ) as GameObject;
        if ( iDelayTime > 0.0f )
        {
            StartCoroutine( FadeSoon(splatter, iFadeTime, iDelayTime) );
        }
        else
        {
            // FadeScript is added when the prefab lacks one.
            FadeScript fader = splatter.GetComponent<FadeScript>();
            if ( fader == null )
            {
                fader = splatter.AddComponent<FadeScript>();
            }

            fader.FadeObject( 0.0f, iFadeTime );
            StartCoroutine( DestroySoon(splatter, iFadeTime ));
        }
    }

    private IEnumerator FadeSoon(GameObject iGameObject, float iFadeTime, float iDelayTime)
    {
        yield return new WaitForSeconds (iDelayTime);

        FadeScript fader = iGameObject.GetComponent<FadeScript>();
        if ( fader == null )
        {
            fader = iGameObject.AddComponent<FadeScript>();
        }
        fader.FadeObject( 0.0f, iFadeTime );

        StartCoroutine( DestroySoon(iGameObject, iFadeTime) );
    }

    private IEnumerator DestroySoon(GameObject iGameObject, float iFadeTime)
    {
        // The extra 0.1 s lets the fade finish first, and the check skips objects already
        // destroyed elsewhere.
        yield return new WaitForSeconds (iFadeTime + 0.1f);

        if (iGameObject)
        {       
            Destroy( iGameObject );
        }
    }
}
