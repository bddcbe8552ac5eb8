/*
 * Runs a turret that flies to a random screen edge, fires volleys of missiles, then explodes.
 * Start tweens it to the edge, and when the tween completes, AttachedToWall shakes the camera and,
 * after a pause, raises the pipes. FireMissile waits for that animation and fires volleys until
 * the level's count is reached.
 */
using UnityEngine;
using System.Collections;

public class AutoTurretWeaponScript : WeaponScript
{
    public float[] coolDown = new float[] {3f, 2f};
    public float[] waitTimeBetweenMissile = new float[] { 0.4f, 0.3f };
    public int[] totalMissiles = new int[] { 4, 6 };
    readonly float flyToWallTime = 0.6f;
    readonly float waitToAnimTime = 0.3f;
    readonly float readyToFireAnimTime = 0.6f;
    readonly float waitToFireTime = 0.5f;

    public GameObject misslePrefab;
    public GameObject missileFirePSPrefab;
    public Transform[] missileFirePos;
    public GameObject[] pipes;
    public GameObject legs;

    int missilesFired;
    GameObject missile;

    protected virtual void Start()
    {
        // The turret is inset one unit from the visible edges. For example, orthographic size 5
        // and aspect 1.5 give a height of 4 and a half-width of 6.5.
        float cameraOrthoSize = Singleton<GameController>.instance.mainCamera.orthographicSize - 1;
        float cameraOrthoWidth = (cameraOrthoSize + 1) * Singleton<GameController>.instance.mainCamera.aspect - 1;
        float offset = 0.5f;
        float rand = Random.value;
        Vector3 destination = Vector3.zero;
        // The turret goes to the top about a third of the time, otherwise to the left or right
        // edge, and each choice rotates it to face into the screen.
        if (rand > 0.66f)
        {//top
            destination = new Vector3(Random.Range(- cameraOrthoWidth + offset, cameraOrthoWidth - offset), cameraOrthoSize, 0.1f);
            transform.rotation = Quaternion.Euler(0,0,180);
        }
        else if(rand > 0.33f)
        {//left
			destination = new Vector3(-cameraOrthoWidth, Random.Range(-cameraOrthoSize + offset, cameraOrthoSize - offset), 0.1f);
            transform.rotation = Quaternion.Euler(0,0,270);
        }
        else
        {//right
			destination = new Vector3(cameraOrthoWidth, Random.Range(-cameraOrthoSize + offset, cameraOrthoSize - offset), 0.1f);
            transform.rotation = Quaternion.Euler(0,0,90);
        }
        LeanTween.move(gameObject, destination, flyToWallTime).setOnComplete(AttachedToWall);
        LeanTween.scale(legs, Vector3.one, flyToWallTime);
    }

    void AttachedToWall()
    {
        Singleton<CameraController>.instance.ShakeCamera(0.25f, 0.25f);
        Invoke("PlayReadyToFireAnim", waitToAnimTime);
    }

    void PlayReadyToFireAnim()
    {
        foreach (GameObject go in pipes)
        {
            go.SetActive(true);
            LeanTween.moveLocalY(go, 0, readyToFireAnimTime);
        }
        missilesFired = 0;
        StartCoroutine(FireMissile());
    }

    IEnumerator FireMissile()
    {
        // Waits out the pipe animation (0.6 s) plus 0.5 s before the first volley.
        yield return new WaitForSeconds(readyToFireAnimTime + waitToFireTime);
        do
        {
            for (int i=0;i < missileFirePos.Length; i++)
            {
                Vector3 pos = missileFirePos[i].position;
                pos.z = -0.5f;
                missile = Instantiate(misslePrefab, pos, missileFirePos[i].rotation) as GameObject;
                missile.GetComponent<WeaponScript>().InitWeapon(weaponLevel);
                missile.GetComponent<Rigidbody>().AddRelativeForce(Vector3.up * 3, ForceMode.VelocityChange);
                missile.GetComponent<WeaponScript>().ApplyCustomization(currentCustomization);
                pos.z = -1f;
                Instantiate(missileFirePSPrefab, pos, Quaternion.identity);
                // There is no pause after the last fire position in a volley; the coolDown wait
                // follows instead.
                if (i < missileFirePos.Length - 1)
                    yield return new WaitForSeconds(waitTimeBetweenMissile[weaponLevel]);
            }
            // Counts volleys, not single missiles. For example, level 0 fires 4 volleys 3 seconds
            // apart, with one missile per fire position in each.
            missilesFired ++;
            yield return new WaitForSeconds(coolDown[weaponLevel]);
        } while (missilesFired < totalMissiles[weaponLevel]);
        // After the last volley's cooldown, the sequence ends with the turret's own explosion.
        DoExplosion();
    }
}
