/*
 * Every 150 to 249 s, if the mouth is free, runs an 8-second mouthwash. Water moves in, a looping
 * gargle starts after 1 s and stops 3 s later, then after 4 s more the water moves out.
 * isMouthwashed stays true throughout so the drill and bite wait.
 */
using UnityEngine;
using System.Collections;

public class Stage23Mouthwash : MonoBehaviour
{
    public WaterVolumeScript waterVolume;
    public Stage23Mouth mouthScript;
    public bool isMouthwashed { get; private set; }

    void Start()
    {
        isMouthwashed = false;
        // The coroutine is started by name, so it can also be stopped by that name.
        StartCoroutine("MouthwashLoop");
    }

    private IEnumerator MouthwashLoop()
    {
        while (true)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(150, 250));
            if (mouthScript.CanDoAction())
            {
                isMouthwashed = true;
                waterVolume.MoveWaterIn();
                yield return new WaitForSeconds(1f);
                AudioSource gargleSource = AudioController.instance.PlaySound(SoundEnum.soundGargle);
                // PlaySound may return no source; both looping and Stop are guarded.
                if (gargleSource != null)
                {
                    gargleSource.loop = true;
                }
                yield return new WaitForSeconds(3f);
                if (gargleSource != null)
                {
                    gargleSource.Stop();
                }
                yield return new WaitForSeconds(4f);
                waterVolume.MoveWaterOut();
                isMouthwashed = false;
            }
        }
    }
}
