/*
 * Keeps at most one brick clone around. On each timeTilSpawn tick and on unlock, it copies the
 * brick template, shifted sideways by up to range, but only if no object named "BaseBrick(Clone)"
 * exists.
 */
using UnityEngine;

public class Stage21MarioBlockFeatureScript : StageFeatureScript
{
    public GameObject brick;
    public float timeTilSpawn;
    public float range;

    void Awake()
    {
        InvokeRepeating("SpawnBrick", 0f, timeTilSpawn);
    }

    protected override void OnFeatureUnlocked()
    {
        base.OnFeatureUnlocked();
        SpawnBrick();
    }

    private void SpawnBrick()
    {
        // The lookup is by name, so it matches only clones of a template named BaseBrick, because
        // Instantiate appends "(Clone)".
        if (GameObject.Find("BaseBrick(Clone)") == null)
        {
            GameObject go = Instantiate(brick, brick.transform.position + 
                    Vector3.left * Random.Range(-range, range), brick.transform.rotation);
            go.SetActive(true);
            go.transform.parent = transform;
        }
    }
}
