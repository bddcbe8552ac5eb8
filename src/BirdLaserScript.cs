/*
 * A projectile that waits in place until it is told to move, then flies in a straight line toward
 * the local boss's head. Its sphere collider stays off until StartMoving runs, so a laser waiting
 * to fire cannot hit anything. A body-part hit damages the boss with a burn wound. A body-part or
 * wall hit spawns the optional explosion and destroys the laser.
 */
using UnityEngine;

public class BirdLaserScript : MonoBehaviour 
{
    private Vector3 bossPosition;
    private Vector3 direction;
    public GameObject explosionPsPrefab;
    private bool isMoving;
    private float moveSpeed = 25f;
    private float bossDamageAmount = 2f;

    // Use this for initialization
    void Start() 
    {
        bossPosition = Singleton<BossController>.instance.GetLocalBoss().head.transform.position;
        // Flattens z to 0 before the first aim at the head.
        transform.position = new Vector3(transform.position.x, transform.position.y, 0);
        direction = bossPosition - transform.position;
        direction.Normalize();
        GetComponent<SphereCollider>().enabled = false;
    }

    void Update()
    {
        if(isMoving)
        {
            float amountToMove = moveSpeed * Time.deltaTime;
            transform.position = transform.position + direction * amountToMove;
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        if(collider.tag.Equals(GameConstants.TAG_BODY_PART))
        {
            // Only body-part hits deal damage; wall hits only explode.
            Singleton<BossController>.instance.GetLocalBoss().AttackBoss(bossDamageAmount, 0, WoundID.Burn, WeaponID.None, collider.GetComponent<BodyPart>(), BossActionStateID.Ouch);

            if(explosionPsPrefab!=null) Instantiate(explosionPsPrefab, transform.position, Quaternion.identity); // instantiate particle system
            Destroy(gameObject);
        }
        else if(collider.tag.Equals(GameConstants.TAG_WALL))
        {
            if(explosionPsPrefab!=null) Instantiate(explosionPsPrefab, transform.position, Quaternion.identity); // instantiate particle system
            Destroy(gameObject);
        }
    }

    public void StartMoving()
    {
        // Re-reads the head position at launch, because the boss may have moved while the laser
        // waited; the normalized direction times moveSpeed gives 25 units per second in Update.
        bossPosition = Singleton<BossController>.instance.GetLocalBoss().head.transform.position;
        direction = bossPosition - transform.position;
        direction.Normalize();
        isMoving = true;
        GetComponent<SphereCollider>().enabled = true;

    }


}
