/*
 * Shows the level-up rewards and hands them out when the player confirms. Initialize writes the
 * localized title, the earn-rate change and the reward totals, and keeps the dropped amounts.
 * OkButtonClicked closes the panel and grants those amounts according to the game state.
 */
using UnityEngine;

public class LevelUpPanel : PanelScript
{
    public              tk2dTextMesh        titleText;
    public              tk2dTextMesh        bonusEarnRateText;
    public              tk2dTextMesh        diamondRewardText;
    public              tk2dTextMesh        heartRewardText;
    public              tk2dUIItem          okButton;

    private int         diamondRewardDropped;
    private int         heartRewardDropped;

    protected override void Awake() {

        okButton.OnClick += OkButtonClicked;
        
        base.Awake();
    }

    public void Initialize(int level, float oldBonusEarnRate, float bonusEarnRate, int diamondRewardTotal, int heartRewardTotal, int diamondRewardDropped, int heartRewardDropped) {

        LocalizationModel lm = Singleton<LocalizationModel>.instance;

        lm.SetFont(titleText);
        titleText.text = lm.GetLocalizedString("LEVEL_UP_TITLE");
        lm.SetFont(bonusEarnRateText);
        // Rates are fractions shown as whole percents, so 0.25 and 0.3 become "25% -> 30%".
        bonusEarnRateText.text = lm.GetLocalizedString("BONUS_EARN_RATE") + ": " + (oldBonusEarnRate * 100).ToString("F0") + "% -> " + (bonusEarnRate * 100).ToString("F0") + "%";
        lm.SetFont(diamondRewardText);
        diamondRewardText.text = diamondRewardTotal.ToString() + " " + lm.GetLocalizedString("DIAMONDS");
        lm.SetFont(heartRewardText);
        heartRewardText.text = heartRewardTotal.ToString() + " " + lm.GetLocalizedString("HEARTS");

        // Only the dropped amounts are kept for OkButtonClicked; the totals are for display only.
        this.diamondRewardDropped = diamondRewardDropped;
        this.heartRewardDropped = heartRewardDropped;

        AudioController.instance.PlaySound(SoundEnum.BossBattleWon);

    }

    private void OkButtonClicked() {

        AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);

        this.Destroy();

        // On the map the rewards are added to PlayerModel directly; in game they are dropped as
        // pickups at the local boss's head; in any other state nothing is granted.
        if (Singleton<GameController>.instance.currentGameState == GameState.Map) {

            Singleton<PlayerModel>.instance.AddDiamond(diamondRewardDropped);
            Singleton<PlayerModel>.instance.AddHeart(heartRewardDropped);


        } else if (Singleton<GameController>.instance.currentGameState == GameState.InGame) {

            Singleton<StageController>.instance.DropDiamonds(diamondRewardDropped, Singleton<BossController>.instance.GetLocalBoss().head.transform.position, true);
            Singleton<StageController>.instance.DropHearts(heartRewardDropped, Singleton<BossController>.instance.GetLocalBoss().head.transform.position, true);

        }



    }
}
