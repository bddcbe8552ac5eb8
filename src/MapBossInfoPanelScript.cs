/*
 * Slides a boss info panel up from below the screen bottom, fills it with a boss's rewards and
 * localized texts, and starts that boss's stage when the play button is pressed. Start computes
 * the two resting heights and slides the panel in. InitializePanel must then be given a boss and
 * stage, which it keeps for UpdateLanguage and the play handler. Closing goes through
 * HideAndDestroyPanel, which slides the panel back down before the base panel's teardown runs.
 */
using UnityEngine;
using System.Collections;

public class MapBossInfoPanelScript : AlertPanelScript
{
    //public
    //references
    public tk2dTextMesh rewardsText;
    public tk2dTextMesh playButtonText;
    /// <summary>
    /// Indexed by reward slot 0 to 2, together with rewardImagesWeaponPart and rewardTexts, so each
    /// of these arrays needs at least three entries.
    /// </summary>
    public tk2dSprite[] rewardImagesHUD;
    public tk2dSprite[] rewardImagesWeaponPart;
    public tk2dTextMesh[] rewardTexts;
    public tk2dUIItem playButton;
    public BossLWFSprite bossHeadLWF;

    //private
    //values
    private BossID panelBoss;
    private StageID bossStage;
    private float upY, downY;
    /// <summary>
    /// destroyTime is used as the duration of both the slide in and the slide out.
    /// </summary>
    private float panelUpOffset = 0.75f, panelDownOffset = -4.0f, destroyTime = 0.25f;

    protected override void Start()
    {
        base.Start();

        //screen boundaries
        var screenBoundaries = Singleton<HUD>.instance.hudCamera.orthographicSize;
        // Both heights are measured from the negative half-height of the HUD camera view. Example:
        // an orthographic size of 5 gives upY -4.25 and downY -9.
        upY = -screenBoundaries + panelUpOffset;
        downY = -screenBoundaries + panelDownOffset;

        //before panel is displayed, move up
        MoveUp();
    }

    public void InitializePanel(BossID panelBoss, StageID bossStage)
    {
        //set panel boss/stage
        this.panelBoss = panelBoss;
        this.bossStage = bossStage;

        var bossInfo = Singleton<BossModel>.instance.GetBossInfo(panelBoss);
        if(bossInfo != null)
        {
            // The three rewards fill slots 0 to 2 in order; with no info for the boss, the slots
            // keep whatever the prefab shows.
            ShowReward(bossInfo.rewardType1, bossInfo.rewardCount1, bossInfo.rewardID1, 0);
            ShowReward(bossInfo.rewardType2, bossInfo.rewardCount2, bossInfo.rewardID2, 1);
            ShowReward(bossInfo.rewardType3, bossInfo.rewardCount3, bossInfo.rewardID3, 2);
        }

        //setup delagates
        playButton.OnClick += PlayButtonPressed;

        //update language
        UpdateLanguage();
    }

    private void ShowReward(BossRewardType rewardType, int count, WeaponPartID rewardID, int rewardNumber)
    {
        // None blanks the slot. WeaponPart keeps only the weapon-part image plus the count. Any
        // other type shows the HUD image plus the count, with its sprite picked for coins,
        // diamonds or hearts and left unchanged for other types.
        if(rewardType == BossRewardType.None)
        {
            //hide this reward
            rewardImagesHUD[rewardNumber].gameObject.SetActive (false);
            rewardImagesWeaponPart[rewardNumber].gameObject.SetActive (false);
            rewardTexts[rewardNumber].text = "";
        }
        else if(rewardType == BossRewardType.WeaponPart)
        {
            rewardImagesHUD[rewardNumber].gameObject.SetActive (false);

            rewardTexts[rewardNumber].text = count.ToString();
        }
        else
        {
            rewardImagesWeaponPart[rewardNumber].gameObject.SetActive (false);
            //set HUD sprite
            rewardTexts[rewardNumber].text = count.ToString();

            if(rewardType == BossRewardType.Coins)
            {
                rewardImagesHUD[rewardNumber].SetSprite ("goldIcon");
            }
            else if(rewardType == BossRewardType.Diamonds)
            {
                rewardImagesHUD[rewardNumber].SetSprite ("diamondIcon");
            }
            else if(rewardType == BossRewardType.Hearts)
            {
                rewardImagesHUD[rewardNumber].SetSprite ("heartButton");
            }
        }
    }

    //at the end of boss info description, make sure it plays the boss at that location
    private void PlayButtonPressed()
    {
        //move over to stage
        Singleton<StageController>.instance.LoadStage (bossStage, null);

        // The stage loaded above is the one stored by InitializePanel, so that call must come
        // before the button is pressed.
        Destroy();
    }

    protected override void HideAndDestroyPanel()
    {
        // The coroutine waits destroyTime, the same duration as the move, so the base teardown
        // runs only after the slide down.
        StartCoroutine(MoveDownAndDestroy());
    }

    IEnumerator MoveDownAndDestroy()
    {
        //move down
        Utils.MoveTo(gameObject, new Vector3(transform.localPosition.x, downY, transform.localPosition.z), destroyTime);
        yield return new WaitForSeconds(destroyTime);
        base.HideAndDestroyPanel();
    }

    private void MoveUp()
    {
        // The slide starts from downY, so the panel enters from below wherever the prefab was
        // placed.
        Utils.Move(gameObject, new Vector3(transform.localPosition.x, downY, transform.localPosition.z), new Vector3(transform.localPosition.x, upY, transform.localPosition.z), destroyTime);
    }

    public void UpdateLanguage()
    {
        var localizationModel = Singleton<LocalizationModel>.instance;

        // The boss and stage enum names are used as localization keys, so this must run after
        // InitializePanel has stored them.
        title.text = localizationModel.GetLocalizedString (panelBoss.ToString ());
        description.text = localizationModel.GetLocalizedString (bossStage.ToString ());
        rewardsText.text = localizationModel.GetLocalizedString ("REWARDS");
        playButtonText.text = localizationModel.GetLocalizedString ("PLAY");
    }
}
