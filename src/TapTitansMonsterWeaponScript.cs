/*
 * A weapon spat by the monster. It grows from startScale to endScale during its first second.
 * Whenever the base attack logic lets a hit land, it leaves a random ink splat stuck to the hit
 * body part, plus an ink particle effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class TapTitansMonsterWeaponScript : WeaponScript
{
    public List<GameObject> inkPrefabs;
    public Vector3 startScale;
    public Vector3 endScale;

    public GameObject inkPS;

    public override void InitWeapon(int weaponLevel)
    {
        base.InitWeapon(weaponLevel);
        Utils.Scale(this.gameObject, startScale, endScale, 1f);
    }

    protected override bool AttackBoss(BodyPart bodyPart, Vector3 position)
    {
        bool canAttack = base.AttackBoss(bodyPart, position);

        if (canAttack)
        {
            int ink = Random.Range(0, inkPrefabs.Count);
            // The splat gets a random z rotation from -360 to 360 degrees and a random scale from
            // 0.3 to 0.6.
            GameObject inkPrefab = Singleton<StageController>.instance.CreateManagedPS(inkPrefabs[ink], position, Quaternion.Euler(Vector3.forward * Random.Range(-360f, 360f)));
            inkPrefab.SetActive(true);
            inkPrefab.transform.localScale = Vector3.one * Random.Range(0.3f, 0.6f);
            bodyPart.AttachGameObject(inkPrefab, true);

            CreatePS(inkPS, position);
        }

        return canAttack;
    }

    private void CreatePS(GameObject PSPrefab, Vector3 position)
    {
        if (PSPrefab != null)
        {
            Vector3 finalPosition = position;
            // explosionPSInFrontOfBoss comes from WeaponScript. When it is set, the effect moves
            // to z -1; otherwise it keeps the z of the hit.
            finalPosition.z = explosionPSInFrontOfBoss ? -1f : finalPosition.z;

            // The prefab is active only around the CreateManagedPS call and is left inactive
            // afterwards.
            PSPrefab.SetActive(true);
            Singleton<StageController>.instance.CreateManagedPS(PSPrefab, finalPosition, Quaternion.identity);
            PSPrefab.SetActive(false);
        }
    }
}
