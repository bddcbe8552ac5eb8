/*
 * Shows the boss HP and time remaining as two bars that shrink along x. InitializeBattleHUD stores
 * the maxima and fills both bars; UpdateBossBattleUI scales each bar by its remaining fraction of
 * the full width recorded in Awake.
 */
using UnityEngine;

public class BossBattleHUD : MonoBehaviour
{
    public tk2dSprite barContainer;
    public tk2dSprite bg1;
    public tk2dSprite bg2;

    public tk2dSprite hpBar;
    public tk2dSprite timerBar;

    public tk2dTextMesh bossName;
    public tk2dTextMesh timerText;

    private float maxHPBarScale;
    private float maxTimerBarScale;

    private float maxHP;
    private float maxTime;

    void Awake()
    {
        // The full widths come from the prefab's sprite scales before any update changes them.
        maxHPBarScale = hpBar.scale.x;
        maxTimerBarScale = timerBar.scale.x;

        if (GameModel.IsIPad())
        {
            transform.position -= Vector3.up * 2;
        }
    }

    public void InitializeBattleHUD(string bossName, float maxHP, float maxTime)
    {
        this.maxHP = maxHP;
        this.maxTime = maxTime;

        this.bossName.text = bossName;

        SetTimerText(maxTime);
        hpBar.scale = new Vector3(maxHPBarScale, 1);
        timerBar.scale = new Vector3(maxTimerBarScale, 1);
    }

    public void UpdateBossBattleUI(float hpLeft, float timeLeft)
    {
        SetTimerText(timeLeft);
        // For example, 300 HP left of 1200 with a full scale of 4 gives a bar scale of 1.0.
        hpBar.scale = new Vector3(hpLeft / maxHP * maxHPBarScale, 1);
        timerBar.scale = new Vector3(timeLeft / maxTime * maxTimerBarScale, 1);
    }

    void SetTimerText(float timeLeft)
    {
        // For example, 7.5 is formatted as "07.50" and shown as "07:50".
        timerText.text = timeLeft.ToString("00.00").Replace('.', ':');
    }

    public void DisplayBar(bool isDisplay)
    {
        barContainer.gameObject.SetActive(isDisplay);
    }

}
