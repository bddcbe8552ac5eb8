/*
 * Schedules recurring dinosaur stampedes. Every 30 to 45 seconds it spawns a front group and a
 * behind group of the prefab at two anchor points, staggered in time, and then schedules the next
 * stampede.
 */
using UnityEngine;

public class DinoRunManager : MonoBehaviour {
    public GameObject dinoPrefab;
    public int numFrontBoss;
    public int numBehindBoss;
    public Transform frontBossPos;
    public Transform behindBossPos;
    // Use this for initialization
    void Start() {
        Invoke("StartStampede", Random.Range(30f, 45f));
    }

    // Update is called once per frame
    void Update() {

    }

    void CreateFrontDino () {
        var distance = Random.Range(13.5f, 17);
        var randomDino = Instantiate(dinoPrefab, frontBossPos.position, Quaternion.identity);
        // Uniform scale from 8 to 11: a random factor of 0.8 to 1.1 times 10.
        randomDino.transform.localScale = Vector3.one * Random.Range(0.8f, 1.1f) * 10;
    }

    void CreateBehindDino() {
        var distance = Random.Range(13.5f, 17);
        var randomDino = Instantiate(dinoPrefab, behindBossPos.position, Quaternion.identity);
        randomDino.transform.localScale = Vector3.one * Random.Range(0.8f, 1.1f) * 10;
    }

    void StartStampede() {
        AudioController.instance.PlaySound(SoundEnum.soundDinoRunFeature);
        float time = 0;
        for (int i = 0; i < numFrontBoss; ++i) {
            // Delays accumulate, so each dinosaur spawns 0.1 to 0.4 s after the previous one;
            // draws of 0.2, 0.3 and 0.1 give spawns at 0.2, 0.5 and 0.6 s.
            time += Random.Range(0.1f, 0.4f);
            Invoke("CreateFrontDino", time);
        }
        time = 0;
        for (int i = 0; i < numBehindBoss; ++i) {
            time += Random.Range(0.1f, 0.4f);
            Invoke("CreateBehindDino", time);
        }

        Invoke("StartStampede", Random.Range(30f, 45f));
    }
}
