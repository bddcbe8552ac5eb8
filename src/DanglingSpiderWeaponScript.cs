/*
 * Runs a spider that drops from above the screen on a silk thread, then either latches onto the
 * boss head or hangs and spits silk at it. Start places the spider at height 6, fixes the thread's
 * anchor, and schedules StopDropping after a random delay. StopDropping switches off gravity and,
 * unless the spider is already attached, starts repeating SpitSilk. Trigger contacts either attach
 * it to a head during the drop, which repeats DamageBoss, or start a pendulum swing about
 * danglingPoint afterwards. FixedUpdate keeps the thread's lower end on the spider, flips the
 * sprite on a timer, and drops the thread near the floor.
 */
using UnityEngine;

public class DanglingSpiderWeaponScript : WeaponScript
{
    public LineRenderer lrSilk;

    /// <summary>
    /// Distance above the floor, shown here as a negative value, within which the thread is hidden
    /// and rotation is locked.
    /// </summary>
    public float spiderFloorDistance = -0.3f;
    public GameObject danglingPoint;
    public GameObject silkBullet;
    public float stageFloorY;

    public Color greenColor = new Color(0.25f, 0.75f, 0.25f);

    public GameObject sprite;
    private float spriteSwitchTimer = 0.0f;
    public float spriteSwitchTime = 0.25f;
    private bool switchSprite = false;

    public float attachedSpeed = 0.05f;
    protected bool isAttached = false;
    public float detachTime = 10f;
    public float swarmTime = 3f;

    protected BossScript boss;
    protected float bossPartRadius = 0.038f;
    protected float currentAnimationRate;

    protected Vector3 spiderPosition = Vector3.zero;

    protected bool spacePhysics;
    protected Rigidbody spiderRigidbody;

    private bool dropping = true;
    private bool hasCollided = false;
    private bool isSwinging = false;
    private bool isClockwise;

    protected void Start()
    {
        boss = Singleton<BossController>.instance.GetLocalBoss();

        if (Singleton<StageController>.instance.currentStage != null)
        {
            BoxCollider bottomWallCollider = Singleton<StageController>.instance.currentStage.bottomWallGO.GetComponent<BoxCollider>();
            if (bottomWallCollider != null)
            {
                // The floor is the top face of the bottom wall: its centre y plus half its
                // collider height.
                stageFloorY = bottomWallCollider.transform.position.y + bottomWallCollider.size.y / 2;
            }
        }

        spiderRigidbody = gameObject.GetComponent<Rigidbody>();

        spiderRigidbody.rotation = Quaternion.identity;
        // Keeps the spawn x and moves the spider to y 6; the thread is drawn from 4 units above
        // down to the spider.
        transform.position = (Vector3.right * transform.position.x) + (Vector3.up * 6f);
        lrSilk.SetPosition(0, transform.position + Vector3.up * 4.0f);
        lrSilk.SetPosition(1, transform.position);

        // Detached so the anchor stays fixed in the world as the swing pivot while the spider
        // moves.
        danglingPoint.transform.parent = null;
        danglingPoint.transform.position = transform.position;

        // The drop lasts a random 0.75 to 1.75 s before the spider stops and hangs.
        Invoke("StopDropping", Random.Range(0.75f, 1.75f));
    }

    private void StopDropping()
    {
        spiderRigidbody.useGravity = false;
        dropping = false;

        // An attached spider damages the boss directly, so it never starts spitting.
        if (!isAttached) {
            InvokeRepeating("SpitSilk", 2, 2);
        }
    }

    private void SpitSilk()
    {
        GameObject silkGO = Instantiate(silkBullet, transform.position, Quaternion.identity) as GameObject; 
        silkGO.SetActive(true);
        Singleton<WeaponController>.instance.RegisterWeapon(silkGO);

        if (boss == null)
        {
            boss = Singleton<BossController>.instance.GetLocalBoss();
        }
        // The boss is read again if it was null, because silk is always aimed at the head.
        Vector3 targetPosition = boss.head.transform.position;

        Rigidbody projectRigidbody = silkGO.GetComponent<Rigidbody>();

        Vector3 displacementVector = targetPosition - transform.position;
        projectRigidbody.AddForce(displacementVector.normalized * 20.0f, ForceMode.Impulse);
        // Turns the silk about Z by the unsigned angle from world up to the target direction.
        float angle = Vector3.Angle(Vector3.up, targetPosition - transform.position);
        if (Vector3.Cross(Vector3.up, targetPosition - transform.position).y > 0.0f)
        {
            angle = -angle;
        }
        silkGO.transform.Rotate(Vector3.forward, angle);
    }

    protected void FixedUpdate()
    {
        float distanceFromFloor = stageFloorY - transform.position.y;

        // This will remove any silk, if the spider is close to the floor, and make sure that the floor won't move the spiders angle.
        if (distanceFromFloor > spiderFloorDistance || spacePhysics)
        {
            lrSilk.gameObject.SetActive(false);
            spiderRigidbody.rotation = Quaternion.identity;
            spiderRigidbody.freezeRotation = true;
        }

        spriteSwitchTimer += Time.deltaTime;

        // A loop, not an if, so a long step still gives one flip for each elapsed interval. A
        // delta of 0.6 with interval 0.25 flips twice and carries 0.1 forward.
        while (spriteSwitchTimer > spriteSwitchTime)
        {
            spriteSwitchTimer -= spriteSwitchTime;

            switchSprite = !switchSprite;

            // Mirrors the sprite by negating x scale; y and z are reset to 1 on every flip.
            sprite.transform.localScale = new Vector3(sprite.transform.localScale.x * -1.0f, 1.0f, 1.0f);
        }

        lrSilk.SetPosition(1, transform.position);
    }

    protected virtual void AttachSpider(BodyPart bodyPart) {
        Collider spiderCollider = gameObject.GetComponent<Collider>();
        if (spiderCollider != null)
        {
            // Turning off the collider stops any further trigger contacts once the spider is
            // attached.
            spiderCollider.enabled = false;
        }

        isAttached = true;

        // Kinematic, so physics no longer moves it and it follows the body part it is parented to.
        spiderRigidbody.isKinematic = true;

        transform.parent = bodyPart.transform;

        transform.position = transform.position + (Vector3.forward * bodyPart.transform.position.z * 5.0f);
        lrSilk.gameObject.SetActive(false);
        // The first hit lands immediately, then one more every collisionBossCooldown seconds until
        // OnDestroy cancels it.
        InvokeRepeating("DamageBoss", 0.0f, collisionBossCooldown);
    }

    void DamageBoss()
    {
        // Each tick hits a random body part, not necessarily the head it is attached to.
        AttackBoss(boss.RandomBodyPart, transform.position);
    }

    void OnTriggerEnter(Collider collidedObject) {
        // While dropping, only a head contact attaches, and only once; other body parts just set
        // hasCollided.
        if (collidedObject.gameObject.tag == GameConstants.TAG_BODY_PART && dropping) {
            BodyPart collidedBodyPart = collidedObject.GetComponent<BodyPart>();
            if (!isAttached && collidedBodyPart.bodyPartType.Equals(BodyPartType.Head)) {
            	AttachSpider(collidedBodyPart);
            }
            else if (!hasCollided)
            {
            	hasCollided = true;
            }
        }
		else if (collidedObject.gameObject.tag == GameConstants.TAG_BODY_PART && !isSwinging)
        { 
			// After the drop, the first body-part contact starts the swing: 0.05° every 0.01 s
			// about the anchor, with direction reversing each second from 0.5 s. isSwinging keeps
			// it from starting twice.
			InvokeRepeating ("SpiderSwing", 0f, 0.01f);
			InvokeRepeating ("RotDirChange", 0.5f, 1f);
			isSwinging = true;
		}
    }
	void SpiderSwing(){
		if (danglingPoint == null) {
			return;
		}
		transform.RotateAround(danglingPoint.transform.position, Vector3.forward, 0.05f * (isClockwise ? 1 : -1)); 
	}

	void RotDirChange(){
		isClockwise = !isClockwise;
	}

    void OnDestroy() {
        // Stops every Invoke and InvokeRepeating timer on this component, so none of them runs
        // after the spider is gone.
        CancelInvoke();
    }
}
