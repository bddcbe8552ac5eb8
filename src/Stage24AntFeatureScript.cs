/*
 * Spawns copies of three ant templates, each on its own repeating interval starting immediately at
 * Awake. Every copy takes its template's position and rotation, is parented under this object and
 * is then activated, so the templates themselves can stay inactive.
 */
using UnityEngine;

public class Stage24AntFeatureScript : MonoBehaviour
{
    public GameObject frontAnt;
    public float frontAntSpawnTime;
    public GameObject sideAnt;
    public float sideAntSpawnTime;
    public GameObject backAnt;
    public float backAntSpawnTime;

    void Awake()
    {
        InvokeRepeating("CreateFrontAnt", 0f, frontAntSpawnTime);
        InvokeRepeating("CreateSideAnt", 0f, sideAntSpawnTime);
        InvokeRepeating("CreateBackAnt", 0f, backAntSpawnTime);
    }

    void Update()
    {

    }

    void CreateFrontAnt()
    {
        CreateAnt(frontAnt);
    }

    void CreateSideAnt()
    {
        CreateAnt(sideAnt);
    }

    void CreateBackAnt()
    {
        CreateAnt(backAnt);
    }

    void CreateAnt(GameObject templateAnt)
    {
        GameObject ant = Instantiate(templateAnt, templateAnt.transform.position, templateAnt.transform.rotation) as GameObject;
        ant.transform.parent = transform;
        // Activation comes after parenting, so the ant's own Awake runs with the parent already
        // set.
        ant.SetActive(true);
    }
}
