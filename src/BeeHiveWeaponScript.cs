/*
 * A melee weapon that releases bees and wears down as it hits bosses. A collision with a boss body
 * part asks the BeeWeaponManager given through InitManager to spawn a bee, at most once per
 * beeCreateCooldown seconds; without a manager no bee appears. Successful boss hits are counted,
 * and each time the count passes hiveChangeHitCount the hive sprite moves on one image until, past
 * numHiveImages, the weapon destroys itself. A quarter of successful hits also drop a hive piece,
 * and these pieces are kept in a list so they can be destroyed when the weapon is recycled or
 * destroyed.
 */
using UnityEngine;

public class BeeHiveWeaponScript : MeleeWeaponScript {

    public float beeCreateCooldown = 1.0f;
    private string hiveSpriteName = "beeWeaponHive_";
    [HideInInspector] private int hiveSpriteCount = 1;
    [HideInInspector] private int numHiveImages = 4;
    [HideInInspector] private int hiveChangeHitCount = 10;

    private BeeWeaponManager beeManager;
    private float lastBeeCreateTime;
    public tk2dSprite hiveSprite;
	public tk2dSprite hiveSpriteCust;
    private int hitCount;
    public GameObject beeHivePiecePrefab;
	private System.Collections.Generic.List<GameObject> beeHivePieces;

	protected override void Awake() {
		beeHivePieces = new System.Collections.Generic.List<GameObject>();
		base.Awake();
	}

	public override void InitWeapon(int weaponLevel) {
        hitCount = 0;
        hiveSpriteCount = 1;
        Utils.ChangeSprite(hiveSprite, hiveSpriteName + hiveSpriteCount.ToString());
        base.InitWeapon(weaponLevel);
    }

    protected override void OnCollisionEnter(Collision collision) {
        if (collision.gameObject.tag == GameConstants.TAG_BODY_PART && Time.time - lastBeeCreateTime > beeCreateCooldown) {
            lastBeeCreateTime = Time.time;
            CreateBee();
        }
        base.OnCollisionEnter(collision);
    }

    protected override bool AttackBoss(BodyPart bodyPart, Vector3 position) {
        bool hitBoss = base.AttackBoss(bodyPart, position);

        if (hitBoss) {
            // Pre-increment and then compare, so with hiveChangeHitCount 10 the eleventh hit trips
            // it. With four images starting at 1, the sprite moves to 2, 3 and 4 on hits 11, 22
            // and 33, and the weapon is destroyed on hit 44.
            if (++hitCount > hiveChangeHitCount) {
                hitCount = 0;
                if (++hiveSpriteCount > numHiveImages) {
                    DestroyWeapon();
                }
                else {
                    Utils.ChangeSprite(hiveSprite, hiveSpriteName + hiveSpriteCount.ToString());
					Utils.ChangeSprite(hiveSpriteCust, hiveSpriteName + hiveSpriteCount.ToString() + "_gradient");
					// Applied again so that the newly set hive sprites take the current
					// customization.
					ApplyCustomization(currentCustomization);
                }
            }
        }

        // Rolled on every successful hit, whether or not the sprite changed.
        if (hitBoss && Random.value < 0.25f) {
            CreateBeeHivePiece();
        }

        return hitBoss;
    }

    private void CreateBee() {
        if (beeManager != null) {
            beeManager.CreateBee(this);
        }
    }

    public void InitManager(BeeWeaponManager newBeeManager) {
        beeManager = newBeeManager;
    }

    protected override GameObject CreateRemains(BodyPart bodyPart, Vector3 position, GameObject remainPrefab) {
        // Only one boss hit in five leaves remains; the rest return null.
        if (Random.value < 0.2f) {
            return base.CreateRemains(bodyPart, position, remainPrefab);
        }
        return null;
    }
    
    protected override void OnRecycle() {
        DestroyBeeHivePieces();
        base.OnRecycle();
    }

    protected override void OnDestroy() {
        DestroyBeeHivePieces();
        base.OnDestroy();
    }

    private void CreateBeeHivePiece() {
        if (beeHivePiecePrefab != null) {
            GameObject hivePiece = Instantiate(beeHivePiecePrefab, transform.position, Quaternion.identity);
            beeHivePieces.Add(hivePiece);
        }
    }

	private void DestroyBeeHivePieces() {
		foreach (GameObject hivePiece in beeHivePieces) {
			if (hivePiece != null) {
				Destroy(hivePiece);
			}
		}
	}
    
}
