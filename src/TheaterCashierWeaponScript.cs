/*
 * A thrown snack weapon. InitWeapon places it at z 3 at its start scale. ThrowWeapon grows it to
 * endScale over one second and starts watching its velocity, and Update moves it to z -0.5 on the
 * first frame it falls. A hit that the base logic allows shows a particle effect chosen by the
 * sprite, and ketchup or drink sprites also leave a remains object stuck to the body part.
 */
using UnityEngine;

public class TheaterCashierWeaponScript : WeaponScript
{
    public GameObject ketchupRemainsPrefab;
    public GameObject drinkRemainsPrefab;

    public Vector3 startScale;
    public Vector3 endScale;

    public Rigidbody weaponRigidbody;

    public GameObject ketchupPS;
    public GameObject drinkPS;
    public GameObject foodPS;

    /// <summary>
    /// Set only by ThrowWeapon and cleared after the depth switch, so the move to z -0.5 happens
    /// once per throw.
    /// </summary>
    private bool checkVelocity;

    public override void InitWeapon(int weaponLevel)
    {
        base.InitWeapon(weaponLevel);
        Vector3 wPosition = transform.position;
        wPosition.z = 3f;
        transform.position = wPosition;
        gameObject.transform.localScale = startScale;

        checkVelocity = false;
    }

    public void ThrowWeapon()
    {
        Utils.Scale(this.gameObject, startScale, endScale, 1f);
        checkVelocity = true;
    }

    protected override bool AttackBoss(BodyPart bodyPart, Vector3 position)
    {
        bool canAttack = base.AttackBoss(bodyPart, position);

        if (canAttack)
        {
            tk2dSprite wSprite = gameObject.GetComponent<tk2dSprite>();
            GameObject iRemains = null;

            // The kind of snack is found by comparing the current sprite id with the ids of named
            // sprites in its collection.
            if(wSprite.spriteId == wSprite.GetSpriteIdByName("Stage3_Ketchup"))
            {
                iRemains = ketchupRemainsPrefab;
                CreatePS(ketchupPS, position);
            }
            else if(wSprite.spriteId == wSprite.GetSpriteIdByName("Stage3_Pop"))
            {
                iRemains = drinkRemainsPrefab;
                CreatePS(drinkPS, position);
            }
            else
            {
                CreatePS(foodPS, position);
                // Food other than ketchup or drink shows only foodPS and leaves no remains; the
                // early return skips the code below.
                return canAttack;
            }

            // The remains get a random z rotation from -360 to 360 degrees and a random scale from
            // 0.3 to 0.6 before being attached.
            GameObject iRemainsPrefab = Singleton<StageController>.instance.CreateManagedPS(iRemains, position, Quaternion.Euler(Vector3.forward * Random.Range(-360f, 360f)));
            iRemainsPrefab.SetActive(true);
            iRemainsPrefab.transform.localScale = Vector3.one * Random.Range(0.3f, 0.6f);
            bodyPart.AttachGameObject(iRemainsPrefab, true);
        }

        return canAttack;
    }

    private void Update()
    {
        if (checkVelocity)
        {
            // A negative y velocity means the arc has passed its highest point; from then on the
            // weapon sits at z -0.5.
            if (weaponRigidbody.velocity.y < 0)
            {
                Vector3 wPosition = transform.position;
                wPosition.z = -0.5f;
                transform.position = wPosition;
                checkVelocity = false;
            }
        }
    }

    private void CreatePS(GameObject PSPrefab, Vector3 position)
    {
        if (PSPrefab != null)
        {
            Vector3 finalPosition = position;
            // explosionPSInFrontOfBoss is inherited from WeaponScript; when it is true, the effect
            // is placed at z -1.
            finalPosition.z = explosionPSInFrontOfBoss ? -1f : finalPosition.z;

            PSPrefab.SetActive(true);
            Singleton<StageController>.instance.CreateManagedPS(PSPrefab, finalPosition, Quaternion.identity);
            PSPrefab.SetActive(false);
        }
    }
}
