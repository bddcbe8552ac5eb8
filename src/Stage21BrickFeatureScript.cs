/*
 * A hidden brick reacts to objects entering its trigger. A hit counts only when the other object
 * has a Rigidbody, rises faster than magnitudeBound, and more than collisionDelay seconds have
 * passed since the last counted hit. Each counted hit kicks the brick up with an impulse and drops
 * coins through the StageController singleton. The first hit reveals the mesh, the second swaps to
 * a broken sprite, and the third or later spawns the effect and removes the parent object.
 * delayTimer grows in Update and is reset on each counted hit, which spaces hits apart.
 */
using UnityEngine;

public class Stage21BrickFeatureScript : MonoBehaviour
{
    private Rigidbody rbd;
    public float bounceForce;
    public float magnitudeBound;
    public float collisionDelay;
    public GameObject ps;
    public int firstHitCoinsDropped;
    public int secondHitCoinsDropped;
    public int thirdHitCoinsDropped;
    public AudioClip[] breakSound;
    float delayTimer;
    private int timesHit;
    private MeshRenderer sprite;

    void Awake()
    {
        rbd = GetComponent<Rigidbody>();
        sprite = GetComponent<MeshRenderer>();
        // The mesh starts hidden and is shown by the first counted hit.
        sprite.enabled = false;
    }

    void Update()
    {
        delayTimer += Time.deltaTime;
    }

    void OnTriggerEnter(Collider other)
    {
        Rigidbody otherRBD = other.gameObject.GetComponent<Rigidbody>();
        if (otherRBD != null && delayTimer > collisionDelay)
        {
            // Only vertical velocity is checked: with magnitudeBound 2, an object rising at 3
            // counts, while one falling at -5 does not.
            if (otherRBD.velocity.y > magnitudeBound)
            {
                rbd.AddForce(Vector3.up * bounceForce, ForceMode.Impulse);
                delayTimer = 0f;
                timesHit++;
                if (timesHit == 1)
                {
                    Singleton<StageController>.instance.DropCoins(firstHitCoinsDropped, transform.position);
                    sprite.enabled = true;
                }
                else if (timesHit == 2)
                {
                    Singleton<StageController>.instance.DropCoins(secondHitCoinsDropped, transform.position);
                    GetComponent<tk2dSprite>().SetSprite("Stage21-BrokenBrick");
                }
                else if (timesHit >= 3)
                {
                    Singleton<StageController>.instance.DropCoins(thirdHitCoinsDropped, transform.position);
                    // The effect clone and the break sound both happen only when ps is assigned;
                    // ps is activated first so its clone starts active.
                    if (ps != null)
                    {
                        ps.SetActive(true);
                        Instantiate(ps, transform.position, transform.rotation);
                        AudioController.instance.PlayWeaponSound(breakSound, transform.position, 1f);
                    }
                    // The parent is destroyed rather than this object, so the whole brick assembly
                    // disappears together.
                    Destroy(transform.parent.gameObject);
                }

            }
        }
    }
}
