/*
 * A paintball that flies a random-height arc from launch to target, growing and spinning, in one
 * of five random colours. A boss hit attaches a splash of that colour to the struck part, and a
 * wall hit creates a tinted splat on the stage.
 */
using UnityEngine;

public class PaintballWeaponScript : FPSWeaponScript {

	public GameObject splashPrefab;
    public tk2dSprite weaponSprite;

	protected float randomRotation;
	protected float randomArc;
	protected Color randomColor;

    public override void LaunchWeapon(Vector3 launchPosition, Vector3 targetPosition) {
        base.LaunchWeapon(launchPosition, targetPosition);

        // Peak height in units added to the straight path at mid-flight.
        randomArc = Random.Range(1f, 2f);

		// Spin of 180–360 degrees per second, in a random direction.
		randomRotation = 360f * Random.Range (0.5f, 1f);
		randomRotation = (Random.value < 0.5f) ? randomRotation : randomRotation * -1f;

        // Five colours, each with a 20% chance.
        float randForColorPicking = Random.value;
        if (randForColorPicking < 0.2f)
        {
            randomColor = Color.red;
        }
        else if(randForColorPicking < 0.4f)
        {
            randomColor = Color.blue;
        }
        else if(randForColorPicking < 0.6f)
        {
            randomColor = Color.green;
        }
        else if(randForColorPicking < 0.8f)
        {
            randomColor = Color.yellow;
        }
        else
        {
            randomColor = Color.black;
        }
        weaponSprite.color = randomColor;

    }
	
	// Update is called once per frame
    protected override void Update()
    {
        // startTime above zero marks the ball as in flight. Zeroing it on arrival makes DoAttack
        // run exactly once.
        if (startTime > 0f)
        {
            float progress = (Time.time - startTime) / (endTime - startTime);
            Vector3 pos = Vector3.Lerp(launchPosition, targetPosition, progress);
            // sin(π·progress) is zero at both ends and peaks mid-flight. For example, progress 0.5
            // with randomArc 1.5 raises y by 1.5.
            pos.y = pos.y + Mathf.Sin(Mathf.PI * progress) * randomArc;
            pos.z = (weaponInFrontOfBoss) ? -0.5f : 0.1f;
            transform.position = pos;
            // Eases out from unit scale to endScale, moving fast early and slowing near the end.
            transform.localScale = Vector3.Lerp(Vector3.one, Vector3.one * endScale, Mathf.Sin(progress * Mathf.PI * 0.5f));
			transform.Rotate(Vector3.forward * randomRotation * Time.deltaTime);

            if (Time.time >= endTime)
            {
                startTime = 0f;

                DoAttack();
            }
        }
    }

	protected override bool AttackBoss(BodyPart bodyPart, Vector3 position) {
		bool result = base.AttackBoss(bodyPart, position);
		if (result) {
			//From Boss
			GameObject splashGO = Singleton<StageController>.instance.CreateManagedPS(splashPrefab, position, Quaternion.Euler(Vector3.forward * Random.Range(-360f, 360f)));
			// The splash is scaled randomly to between 0.3 and 0.6.
			splashGO.transform.localScale = Vector3.one*Random.Range(0.3f,0.6f);
			splashGO.GetComponent<tk2dSprite>().color = randomColor;

			bodyPart.AttachGameObject(splashGO, true);

		}
		return result;
	}

	protected override bool CollideWall(Collider wall, Vector3 position) {
		bool result = base.CollideWall(wall, position);
		if (result) {
			GameObject splat = Singleton<StageController>.instance.currentStage.CreateSplatObject(splashPrefab, position, Quaternion.Euler(Vector3.forward * Random.Range(-360f, 360f)), true);
			if (splat != null) {
				//From Wall
				splat.GetComponent<tk2dSprite>().color = randomColor;
			}
		}
		return result;
	}
}
