/*
 * Runs a background charging cycle that ends in a laser volley. Every 5 to 10 seconds a ground
 * glow sweeps up, then one of four stone glows fills in turn, and the fifth charge fires two
 * lasers from the bird positions. Progress is drawn by stepping each material's _Position float
 * from a start value to an end value, one step per frame. chargeCount is shared with ResumeTowers,
 * which raises the towers only if a cycle has begun. Pausing hides the towers and makes later
 * waits skip their charge, but it does not stop the coroutine.
 */
using UnityEngine;
using System.Collections;

public class BirdTowerScript : MonoBehaviour 
{
    public Transform leftBirdPosition;
    public Transform rightBirdPosition;
    public MeshRenderer groundMesh;
    public MeshRenderer[] stonesMeshes;
    public RuinsGlowScript ruinsGlowScript;
    private bool towersPaused = false;
    public GameObject laserPrefab;

    // 'start' and 'end' positions of the glow over ground
    private float groundPosStart = -0.23f;
    private float groundPosEnd = 0.34f;

    // 'start' and 'end' positions of the glows over the stones
    private float[] stonesPosStart = new float[] {-0.63f,-0.95f,-1.23f,-1.02f};
    private float[] stonesPosEnd = new float[] {0.34f, 0.17f, 0.21f, 0.34f};
    private float[] stonesSize = new float[] {1.68f, 1.84f, 2.49f, 2.39f};
    /// <summary>
    /// Charges 0 to 3 each light one stone, and the charge that brings the count to 5 fires the
    /// lasers and resets it to 0.
    /// </summary>
    private int chargeCount;

    private float riseSpeed = 0.01f;
    private float stoneRiseSpeed = 0.03f;

    //bird tower y position
    private float birdUpYPosition = -1.72f;
    private float birdDownYPosition = -5f;

    void Start()
    {
        // The towers start lowered; ShowTowers lifts them to birdUpYPosition.
        transform.localPosition = new Vector3(transform.localPosition.x, birdDownYPosition, transform.localPosition.z);

        // set initial state
        groundMesh.material.SetFloat("_Position", groundPosStart);
        groundMesh.material.SetFloat("_IsRotated", 0);
        groundMesh.material.SetFloat("_Width", 0.26f);

        for (int i = 0; i < stonesMeshes.Length; i++)
        {
            stonesMeshes[i].material.SetFloat("_Width", stonesSize[i]);
            stonesMeshes[i].material.SetFloat("_Position",stonesPosStart[i]);
            stonesMeshes[i].material.SetFloat("_IsRotated",1);
        }
        if(ruinsGlowScript != null)
        {
            ruinsGlowScript.StopShines();
        }

        StartCoroutine("RandomlyGenerateLasers");
    }

    private IEnumerator RandomlyGenerateLasers()
    {
        while(true)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(5f, 10f));

            // A pause skips only charges that start after it; a charge already in progress
            // finishes and still counts.
            if(towersPaused)
                continue;
            
            //make ground glow
            float curPosition = groundPosStart;
            while (curPosition < groundPosEnd)
            {
                // At 0.01 per frame, the ground sweep from -0.23 to 0.34 takes about 57 frames.
                curPosition += riseSpeed;
                groundMesh.material.SetFloat("_Position", curPosition);
                yield return null;
            }

            //make each stone glow
            if(chargeCount < 4)
            {
                // Stone 0 rises from -0.63 to 0.34 at 0.03 per frame, which takes about 33 frames.
                curPosition = stonesPosStart[chargeCount];
                while(curPosition < stonesPosEnd[chargeCount])
                {
                    curPosition += stoneRiseSpeed;
                    stonesMeshes[chargeCount].material.SetFloat("_Position", curPosition);
                    yield return null;
                }

                //bring bird towers up
                if(chargeCount == 0 && !towersPaused)
                {
                    // The towers rise only on the first charge of a cycle, and not if a pause
                    // began during the glow.
                    ShowTowers();
                }

            }
            //in case background was paused for more than 4 charges, make all stones glow again
            else if(chargeCount >= 4 && !towersPaused)
            {
                // Runs for 40 frames and raises every stone from its current position by 40 × 0.03
                // = 1.2.
                for(int i = 0; i < 40; i++)
                {
                    for(int index = 0; index < stonesMeshes.Length; index++)
                    {
                        stonesMeshes[index].material.SetFloat("_Position", stonesMeshes[index].material.GetFloat("_Position") + stoneRiseSpeed);
                    }
                    yield return null;
                }
            }
            chargeCount = chargeCount + 1;

            // If a pause began during this charge, the count stays at 5 or more, and the next
            // unpaused charge fires and resets it.
            if(chargeCount >= 5 && !towersPaused)
            {
                chargeCount = 0;
                StartCoroutine(FireLasersSoon());
            }
        }
    }

    private IEnumerator FireLasersSoon()
    {
        GameObject leftLaser = (GameObject) Instantiate(laserPrefab, leftBirdPosition.position, Quaternion.identity);
        GameObject rightLaser = (GameObject) Instantiate(laserPrefab, rightBirdPosition.position, Quaternion.identity);

        BirdLaserScript leftLaserScript = leftLaser.GetComponent<BirdLaserScript>();
        BirdLaserScript rightLaserScript = rightLaser.GetComponent<BirdLaserScript>();

        // The lasers sit at the bird positions with their colliders off during this wait.
        yield return new WaitForSeconds(3f); //give player time to line it up

        leftLaserScript.StartMoving();
        rightLaserScript.StartMoving();
        AudioController.instance.PlaySound(SoundEnum.LazerShot);

        yield return new WaitForSeconds(1);

        // The towers drop one second after the shot, while the lasers keep flying on their own.
        HideTowers();
    }

    public void PauseTowers() 
    {
        towersPaused = true;
        HideTowers();
    }
    public void ResumeTowers()
    {
        towersPaused = false;
        // A count above zero means the cycle has already raised the towers; at zero they stay down
        // until charge 0 of the next cycle.
        if(chargeCount > 0)
        {
            ShowTowers();
        }
    }
    public void HideTowers()
    {
        Utils.MoveTo(gameObject, new Vector3(transform.localPosition.x, birdDownYPosition, transform.localPosition.z), 0.5f);
    }
    public void ShowTowers()
    {
        Utils.MoveTo(gameObject, new Vector3(transform.localPosition.x, birdUpYPosition, transform.localPosition.z), 0.5f);
    }


}
