using UnityEngine;

/// <summary>
/// Poop on stick weapon script.
/// </summary>
public class PoopOnStickWeaponScript : FPSWeaponScript {
  public GameObject splashPrefab;
  // colors of the poop splsssh! lol
  public Color[] colors;
  // chance to throw up on boss.
  public float[] throwUpChance = new float[] {0.10f, 0.15f};

  /// <summary>
  /// Raises the attack boss event.
  /// </summary>
  /// <returns><c>true</c>, if attack boss was called, <c>false</c> otherwise.</returns>
  /// <param name="bodyPart">Body part.</param>
  /// <param name="position">Position.</param>
  protected override bool AttackBoss(BodyPart bodyPart, Vector3 position) {
    bool canDamageBoss = base.AttackBoss(bodyPart, position);

    // put it behind the body part.
    position.z = position.z - 0.5f;

    if (canDamageBoss) {
        GameObject go = Singleton<StageController>.instance.CreateManagedPS(splashPrefab, position, Quaternion.Euler(Vector3.forward * Random.Range(-360f, 360f)));

        go.transform.localScale = Vector3.one * Random.Range(0.3f, 0.6f);
        go.GetComponent<tk2dSprite>().color = colors[Random.Range(0, colors.Length)];

        // With throwUpChance {0.10, 0.15}, level 0 sticks the splash in 90% of hits and makes the
        // boss puke in 10%; weaponLevel must index within this array and colors must not be empty.
        if (Random.value > throwUpChance[weaponLevel]) {
          bodyPart.AttachGameObject(go, true);
        }
        else {
          BossScript boss = bodyPart.bossScript;
          // A dead boss gets no puke; the splash made above is left unattached.
          if (boss.bossDead) {
            return canDamageBoss;
          }

          boss.PlayExpression(BossExpression.Puke, 3.0f, BossSound.Puke, true);
          
          // The puke effect is placed 0.8 units below the head in the head's own rotation and 0.1
          // toward the camera, then parented so it follows the head.
          GameObject ps = Instantiate(Resources.Load("Boss/BossPukePS") as GameObject,
                                      boss.head.transform.position + 0.1f * Vector3.back + boss.head.transform.rotation * (0.8f * Vector3.down),
                                      boss.head.transform.rotation);
          ps.transform.parent = boss.head.transform;
        }
    }

    return canDamageBoss;
  }
}
