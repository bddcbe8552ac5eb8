/*
 * Spawns a floating text above the local boss's head whenever the boss's HP falls below the last
 * value seen, showing the gold gained since the previous popup. prevGold is the baseline for that
 * gain, and bossHP remembers the last HP seen. Both are reset when the boss is dead.
 */
using UnityEngine;

public class Stage21FeatureTapTitanTextScript : MonoBehaviour
{
    public GameObject healthText;
    public float force;
    private float bossHP = 200;
    private int prevGold;

    void Awake()
    {
        prevGold = (int)Singleton<PlayerModel>.instance.gold;
    }

    void Update()
    {
        // This rebases after spending: with prevGold 500, gold falling to 470 gives 500 > 490, so
        // the baseline becomes 470 and the next popup is not negative.
        if (prevGold > (int)Singleton<PlayerModel>.instance.gold + 20)
        {
            prevGold = (int)Singleton<PlayerModel>.instance.gold;
        }

        if (Singleton<BossController>.instance.GetLocalBoss().bossDead)
        {
            bossHP = 200;
            prevGold = (int)Singleton<PlayerModel>.instance.gold;
        }
        else if (bossHP > Singleton<BossController>.instance.GetLocalBoss().currentHP
                && !Singleton<BossController>.instance.GetLocalBoss().bossDead)
        {
            BossScript boss = Singleton<BossController>.instance.GetLocalBoss();
            Vector3 pos = new Vector3(boss.head.transform.position.x + Random.Range(-0.1f, 0.1f),
                boss.head.transform.position.y + 1.5f, boss.head.transform.position.z);
            GameObject go = (GameObject)Instantiate(healthText, pos,
                Quaternion.identity);
            // The new HP is recorded so the next popup needs a further drop.
            bossHP = Singleton<BossController>.instance.GetLocalBoss().currentHP;
            go.SetActive(true);
            go.GetComponent<Rigidbody>().AddForce(Vector3.up * force, ForceMode.Impulse);
            // The gain is shown since the baseline: gold 1250 with prevGold 1200 shows "50", then
            // the baseline moves to 1250.
            go.GetComponent<tk2dTextMesh>().text = ((int)Singleton<PlayerModel>.instance.gold - prevGold).ToString();
            prevGold = (int)Singleton<PlayerModel>.instance.gold;
        }
    }
}
