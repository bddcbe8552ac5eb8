/*
 * Shows one randomly chosen poster and lets a boss head that hits it fast enough stick to it.
 * OnTriggerEnter checks the hit, and AttachBossToPoster pins the head with a FixedJoint added to
 * this object and shows the ripped pieces; a second later DelayDestroyJoint gives the joint its
 * break limits. When the joint breaks, through physics or because BossKilled dropped its limit to
 * zero, OnJointBreak frees the head, dresses or freezes the boss depending on the poster and moves
 * the rip back. isBossInPoster and a ten-second cooldown keep a second boss from attaching.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RipMoviePosterScript : MonoBehaviour
{
    /// <summary>
    /// Squared head speed needed to stick; the default of 10 means a speed above about 3.16 units
    /// per second.
    /// </summary>
    public float minSqrMag = 10f;

    public GameObject[] posters;
	public GameObject[] postersRipFront;
    public GameObject jungleHeadPrefab;
    public GameObject jungleBodyPrefab;

    public GameObject posterRip;

	private int selectedPoster;
	private bool isBossInPoster;

	private float hitCoolDownTimer;
	/// <summary>
	/// Copied into hitCoolDownTimer on each attach; Update counts it down only while no boss is
	/// pinned, so the ten seconds start after the head is released.
	/// </summary>
	private float hitCoolDownTime = 10f;
    private BossScript posterBoss;

    public float forceToBreakJoint;
    public float torqueToBreakJoint;

	protected FixedJoint bossJoint;

    private void Start()
    {
        Singleton<GameController>.instance.BossKilledDelegate += BossKilled;
        SetUpPoster();
    }

    private void Update()
    {
        if (!isBossInPoster && hitCoolDownTimer > 0f)
        {
            hitCoolDownTimer -= Time.deltaTime;
        }
    }

    private void SetUpPoster()
    {
        // Picks within the shorter array so the same index is valid in both posters and
        // postersRipFront.
        selectedPoster = Random.Range(0, Mathf.Min(posters.Length, postersRipFront.Length));
        posters[selectedPoster].SetActive(true);
    }

    private void RipPoster()
    {
        postersRipFront[selectedPoster].SetActive(true);
        posterRip.SetActive(true);

        Vector3 posterPosition = postersRipFront[selectedPoster].transform.position;
        // Pulls the ripped front piece forward to world z -0.5 while the boss is pinned.
        posterPosition.z = -0.5f;
        postersRipFront[selectedPoster].transform.position = posterPosition;
    }

    /// <summary>
    /// Runs once the boss is released and sets the rip front piece to a local z of -0.01, in place
    /// of the -0.5 depth RipPoster gave it.
    /// </summary>
    private void MoveRipBack()
    {
        Vector3 posterPosition = postersRipFront[selectedPoster].transform.localPosition;
        posterPosition.z = -0.5f;
        posterPosition.z = -0.01f;
        postersRipFront[selectedPoster].transform.localPosition = posterPosition;
    }

    /// <summary>
    /// Hides both rip pieces that RipPoster switched on and leaves the poster chosen in SetUpPoster
    /// showing.
    /// </summary>
    private void FixPoster()
    {
        postersRipFront[selectedPoster].SetActive(false);
        posterRip.SetActive(false);
    }

    protected void OnTriggerEnter(Collider iCollider)
    {
        // Only a collider named "head" counts, and only when nothing is pinned and the cooldown
        // has run out.
        if (!isBossInPoster && iCollider.gameObject.name == "head" && hitCoolDownTimer <= 0f)
        {
            // The boss is found as the one nearest the head's position, not taken from the
            // collider itself.
            posterBoss = Singleton<BossController>.instance.GetClosestBoss(iCollider.gameObject.transform.position);
            if (posterBoss != null)
            {
                Rigidbody headRigidbody = iCollider.gameObject.GetComponent<Rigidbody>();
                if (headRigidbody.velocity.sqrMagnitude > minSqrMag && !posterBoss.bossDead)
                {
                    AttachBossToPoster();
                }
            }
        }
    }

    protected void AttachBossToPoster()
    {
        hitCoolDownTimer = hitCoolDownTime;
        // Turns the head -90 degrees about z and snaps it to a fixed point on the poster, keeping
        // its own z.
        Quaternion toRotation = Quaternion.Euler(0f, 0f, -90f);
        posterBoss.head.transform.rotation = toRotation;

        Vector3 newHeadPosition = new Vector3(6.87f, -0.98f, posterBoss.head.transform.position.z);
        posterBoss.head.transform.position = newHeadPosition;

        // The head becomes a trigger while it is jointed; OnJointBreak turns this back off.
        posterBoss.head.GetComponent<Collider>().isTrigger = true;
        
        Rigidbody headRigidbody = posterBoss.head.GetComponent<Rigidbody>();

        // Add FixedJoint
        bossJoint = this.gameObject.AddComponent<FixedJoint>();
        // The joint lives on the poster object and holds the head's rigidbody; until
        // DelayDestroyJoint runs, it keeps the default break limits.
        bossJoint.connectedBody = headRigidbody;

        isBossInPoster = true;

        RipPoster();

        // The head stays pinned for one second before any break limit from the inspector is
        // applied.
        StartCoroutine(DelayDestroyJoint(1));
    }

    private void BossKilled(BossID bossID)
    {
        if (isBossInPoster && bossJoint != null)
        {
            // A breakForce of zero lets the joint snap under any force, which makes Unity call
            // OnJointBreak and release the body.
            if (posterBoss == null || posterBoss.bossDead)
            {
                bossJoint.breakForce = 0f;
                bossJoint.breakForce = 0f;
            }
        }
    }

    /// <summary>
    /// Unity calls this when a joint on this object breaks; it is the only place isBossInPoster is
    /// cleared.
    /// </summary>
    private void OnJointBreak(float breakForce)
    {
        isBossInPoster = false;

        if (posterBoss != null)
        {
            posterBoss.head.GetComponent<Collider>().isTrigger = false;

            // Poster index 1 dresses the boss with newly created jungle head and body pieces;
            // every other poster freezes the head instead, with three spreads of 0.5 each.
            if (selectedPoster == 1)
            {
                GameObject jungleHead = Instantiate(jungleHeadPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                jungleHead.SetActive(true);

                posterBoss.AttachGameObject(BodyPartType.Head, jungleHead);
                // The local pose is set after AttachGameObject, with small negative z offsets of
                // -0.1 for the head and -0.01 for the body.
                jungleHead.transform.localPosition = new Vector3(0, 0, -.1f);
                jungleHead.transform.localRotation = Quaternion.identity;

                GameObject jungleBody = Instantiate(jungleBodyPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                jungleBody.SetActive(true);

                posterBoss.AttachGameObject(BodyPartType.Body, jungleBody);
                jungleBody.transform.localPosition = new Vector3(0, 0, -.01f);
                jungleBody.transform.localRotation = Quaternion.identity;
            }
            else
            {
                posterBoss.head.ApplyWoundSpread(WoundID.Freeze,0.5f);
                posterBoss.head.ApplyWoundSpread(WoundID.Freeze, 0.5f);
                posterBoss.head.ApplyWoundSpread(WoundID.Freeze, 0.5f);
            }
        }

        MoveRipBack();

    }

    protected IEnumerator DelayDestroyJoint(float iInterval)
    {
        yield return new WaitForSeconds(iInterval);
        isBossInPoster = true;

        if (bossJoint != null)
        {
            // Only positive inspector values are applied. With zero or negative values the joint
            // keeps Unity's default unbreakable limits, so it is then released only through
            // BossKilled.
            if (forceToBreakJoint > 0)
            {
                bossJoint.breakForce = forceToBreakJoint;
            }

            if (torqueToBreakJoint > 0)
            {
                bossJoint.breakTorque = torqueToBreakJoint;
            }
        }
    }
}
