/*
 * Shows a panel with up to three objective cards, a completion bar, and coin and diamond counts.
 * Start reads the models, subscribes to GameController events so the cards and currency texts stay
 * current, and lays out a card for each unfinished objective. Destroy removes those same handlers.
 * Clicking a card collects its objective or pays to skip it. The Animate coroutine then removes
 * that card, slides later cards down one slot and puts the newest objective in the last slot.
 * While it runs, the buttonsActive flag blocks further clicks.
 */
using UnityEngine;
using System.Collections;

public class ObjectivePanel : AlertPanelScript
{
    ObjectiveModel objMod;
    ObjectiveController objCon;

    public GameObject objectiveContainerPrefab;

    public Transform[] spots;
    /// <summary>
    /// Each slot matches the spot with the same index; a null entry means that spot is empty.
    /// </summary>
    ObjectiveContainer[] containers;

    public tk2dTiledSprite progressBar;
    public tk2dTextMesh totalText;
    public tk2dTextMesh completeText;
    public tk2dTextMesh titleText;
    public tk2dTextMesh coinText;
    public tk2dTextMesh diamondText;

    /// <summary>
    /// Seconds a card takes to slide between spots; Animate also waits this long before adding a
    /// new card.
    /// </summary>
    private float newContainerTime = 0.5f;
    /// <summary>
    /// Width of the progress bar when the progress value is 1.
    /// </summary>
    float totalWidth = 880f;
    bool buttonsActive = true;

    protected override void Start ()
    {
        base.Start();

        objMod = Singleton<ObjectiveModel>.instance;
        objCon = Singleton<ObjectiveController>.instance;

        Singleton<GameController>.instance.UpdateObjectivePanel += UpdateAllContainers;
        Singleton<GameController>.instance.GoldUpdatedDelegate += UpdateCoins;
        Singleton<GameController>.instance.DiamondUpdatedDelegate += UpdateDiamonds;

        // Must exist before CreateAllContainers, which stores each new card in this array.
        containers = new ObjectiveContainer[spots.Length];

        UpdateProgressBar();
        coinText.text = Singleton<PlayerModel>.instance.gold + "";
        diamondText.text = Singleton<PlayerModel>.instance.diamonds + "";

        Singleton<LocalizationModel>.instance.SetFont(titleText, false);
        titleText.text = Singleton<LocalizationModel>.instance.GetLocalizedString("OBJECTIVE_TITLE");

        CreateAllContainers();
	}

    public override void Destroy()
    {
        Singleton<HUD>.instance.showingObjectivePanel = false;

        Singleton<GameController>.instance.UpdateObjectivePanel -= UpdateAllContainers;
        Singleton<GameController>.instance.GoldUpdatedDelegate -= UpdateCoins;
        Singleton<GameController>.instance.DiamondUpdatedDelegate -= UpdateDiamonds;

        base.Destroy();
    }
    public void CreateAllContainers()
    {
        // Objectives marked Done are skipped, so later ones fill the gap. With A done, B goes to
        // spot 0 and C to spot 1.
        int counter = 0;
        //creates a container for each unfinished objective, and moves to the next container spot
        if (CreateContainer(spots[counter], objMod.objectiveA)) { counter++; };
        if (CreateContainer(spots[counter], objMod.objectiveB)) { counter++; };
        CreateContainer(spots[counter], objMod.objectiveC);
    }

    public bool CreateContainer(Transform iSpot, ObjectiveInfo iInfo)
    {
        // Returning false tells the caller the spot is still free.
        if (iInfo.objectiveID == ObjectiveID.Done) { return false; };

        GameObject newContainer = (GameObject)Instantiate(objectiveContainerPrefab);
        newContainer.transform.position = iSpot.position;
        newContainer.transform.parent = this.gameObject.transform;
        newContainer.transform.localScale = Vector3.one;

        var container = newContainer.GetComponent<ObjectiveContainer>();

        // Stores the card at the index of the spot it was placed on, so later shifting and lookups
        // can find it.
        for (int i = 0; i < spots.Length; i++) 
            if (iSpot == spots[i]) containers[i] = container;
        
        container.InitContainer(iInfo, this);
        return true;
    }

    private void UpdateProgressBar()
    {
        float total         = objMod.totalObjectives;
        float totalComplete = objMod.GetTotalComplete();
        float percentCompete= objMod.GetGlobleProgress();

        totalText.text      = "/ " + total;
        completeText.text   = totalComplete + " ";

        Vector2 tempD = (Vector2)progressBar.dimensions;
        // The bar width scales with the global progress value; 0.25 gives 0.25 × 880 = 220.
        tempD.x = percentCompete * totalWidth;
        progressBar.dimensions = tempD; 
    }
    //interfaces with GameController, event updateObjectivePanel is invoked when one of the icons have updated its information 
    public void UpdateAllContainers()
    {
        for (int i = 0; i < containers.Length; i++)
        {
            if (containers[i] != null)
                containers[i].UpdateProgress();
        }
    }

    public void UpdateCoins(int iCoin, int iAdded)
    {
        coinText.text = iCoin + "";
    }
    public void UpdateDiamonds(int iDiamond, int increment)
    {
        diamondText.text = iDiamond + "";
    }

    public void ClickedOn(ObjectiveInfo iInfo)
    {
        // The sound plays before the buttonsActive check, so a click during an animation still
        // makes a sound but does nothing else.
        AudioController.instance.PlayUISound(SoundEnum.soundGetItem, 1f);
        if (!buttonsActive) { return; }
        // A collectable objective is collected. Any other objective goes to the pay-to-skip path,
        // and nothing happens if that returns false.
        if (iInfo.isCollectable())
        {
            if (objCon.CollectObjective(iInfo))
            {
                StartCoroutine(Animate(iInfo, false));
                UpdateProgressBar();
                Singleton<AnalyticsModel>.instance.NewObjectiveCompletedEvent(Singleton<ObjectiveModel>.instance.GetTotalComplete());
            }
        }
        //pay to skip objectives
        else if (objCon.PayToSkipObjective(iInfo))
        {
            StartCoroutine(Animate(iInfo, true));
            UpdateProgressBar();
        }
    }

    IEnumerator Animate(ObjectiveInfo iInfo, bool iSkipped)
    {
        // Clicks stay blocked until the replacement card has been created at the end.
        buttonsActive = false;
        RemoveContainer(iInfo);
        yield return new WaitForSeconds(0.25f);
        // The extra wait lets cards finish sliding before the new card appears in spot 2. When
        // nothing shifted, no wait is needed.
        if (ShiftContainer()) { yield return new WaitForSeconds(newContainerTime); }
        // A newestObjective of 1, 2 or 3 selects objective A, B or C. Any other value adds no
        // card, and CreateContainer also adds none if that objective is Done.
        switch (objMod.newestObjective)
        {
            case 1: CreateContainer(spots[2], objMod.objectiveA); break;
            case 2: CreateContainer(spots[2], objMod.objectiveB); break;
            case 3: CreateContainer(spots[2], objMod.objectiveC); break;
        }
        buttonsActive = true;
    }

    void AnimateRewards(ObjectiveInfo iInfo)
    {
        for (int i = 0; i < containers.Length; i++)
        {
            // Cards are matched to the objective by reference.
            if (containers[i] != null && containers[i].objInfo == iInfo)
            {
                containers[i].AnimateRewards();
            }
        }
    }

    void RemoveContainer(ObjectiveInfo iInfo)
    {
        for (int i = 0; i < containers.Length; i++)
        {
            if (containers[i] != null && containers[i].objInfo == iInfo)
            {
                ObjectiveContainer temp = containers[i];
                // The slot is cleared before the card is destroyed, so the array never holds a
                // destroyed card.
                containers[i] = null;
                temp.DestroyContainer();
            }
        }
    }

    //shift containers to make room for new objective
    bool ShiftContainer()
    {
        bool shifting = false;
        // Any empty slot except the last one starts the shift. Each card after that slot then
        // moves down one index. For [X, null, Y], Y moves to spot 1, leaving [X, Y, null], and the
        // method returns true. For [X, Y, null], nothing moves and it returns false.
        for (int i = 0; i < containers.Length; i++)
        {
            if (shifting && containers[i] != null)
            {
                // Each card moves only one spot, even if more than one slot before it is empty.
                Utils.MoveTo(containers[i].gameObject, spots[i - 1].localPosition, newContainerTime);
                containers[i-1] = containers[i];
                containers[i] = null;
            }

            if (i < containers.Length - 1 && !shifting && containers[i] == null)//first empty space is found
            {
                shifting = true;
            }
        }
        return shifting;
    }
}
