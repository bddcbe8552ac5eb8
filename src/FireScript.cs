/*
 * Burns body parts of a boss that enter its trigger while that boss is being dragged. It keeps a
 * looping fire sound playing for its lifetime and pays out coins at a limited rate.
 */
using UnityEngine;

public class FireScript : MonoBehaviour
{
    private float deltaCoinTime = 0.0f;
    public float timeBetweenCoins = 10f;
	
	private AudioSource fireSound;

    void Start()
    {
		fireSound = AudioController.instance.PlaySound(SoundEnum.soundStage4FeatureFire, null, 1f);
		fireSound.loop = true;
    }

    void Update()
    {
        // This is the countdown since the last coin drop, and it stops at or just below zero.
        if (deltaCoinTime > 0.0f)
        {
            deltaCoinTime -= Time.deltaTime;
        }
    }

    void Destroy()
    {

    }
	
	void OnDestroy()
	{
		if (fireSound != null) {
			fireSound.loop = false;
			fireSound.Stop();
		}
	}

    void OnTriggerEnter(Collider iCollider)
    {
        if (iCollider.tag == GameConstants.TAG_BODY_PART)
        {
            BodyPart bodyPart = iCollider.gameObject.GetComponent<BodyPart>();
            if (bodyPart != null)
            {
                BossScript bossScript = bodyPart.GetComponentInParent<BossScript>();

                if (bossScript != null && bossScript.isBeingDragged)
                {
                    bodyPart.ApplyWound(WoundID.Burn);

                    // Every qualifying touch burns, but a coin drops only once the countdown has
                    // run out, so at most one per timeBetweenCoins seconds.
                    if (deltaCoinTime <= 0.0f)
                    {
                        deltaCoinTime = timeBetweenCoins;
                        Singleton<StageController>.instance.DropCoins(1, bodyPart.transform.position);
                    }
                }
            }
        }
    }
}
