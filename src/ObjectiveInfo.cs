/// <summary>
/// Holds one objective's configuration and live progress: reward amounts, diamond skip cost, target
/// count, an optional weapon, and the loop data used when an objective repeats. AddProgress and
/// SetProgress clamp progress at totalProgress and light the HUD completion icon when the target is
/// reached; isCollectable then reports completion.
/// </summary>
public class ObjectiveInfo
{
    public ObjectiveID objectiveID { get; private set; }
    public ObjectiveCategory objectiveCategory { get; private set; }
    public int rewardCoin { get; private set; }
    public int rewardDiamond { get; private set; }
    public int rewardHeart { get; private set; }
    public int rewardXP { get; private set; }
    public int skipDiamond { get; private set; }
    public int currentProgress { get; private set; }
    public int totalProgress { get; private set; }
    public WeaponID weapon { get; private set; }
   
    //latest addition to make objectives infinite
    public float loopMultiplier { get; private set; }
    public int loop { get; private set; }

    /// <summary>
    /// Scales every reward, the skip cost and the target in place by 1 + (loopMultiplier - 1) *
    /// iLoop, truncating to int. For example, multiplier 1.5 at loop 2 gives 2, turning 100 coins
    /// into 200 and a target of 10 into 20. A multiplier of 1 keeps the values but still records
    /// the loop. Scaling compounds on values already scaled, so ObjectiveModel applies it only to
    /// fresh copies.
    /// </summary>
    public void UpdateLoopInfo( int iLoop)
    {
        if (loopMultiplier == 0)
            return;

        if (iLoop < 1)
            return;

        loop = iLoop;
        float mult = 1 + (loopMultiplier - 1) * iLoop;
        rewardCoin = (int)(rewardCoin * mult);
        rewardDiamond = (int)(rewardDiamond * mult);
        rewardHeart = (int)(rewardHeart * mult);
        rewardXP = (int)(rewardXP * mult);
        skipDiamond = (int)(skipDiamond * mult);
        totalProgress = (int)(totalProgress * mult);
    }


    /// <summary>
    /// Copy constructor; ObjectiveModel copies its shared templates through this before scaling
    /// them or setting progress, so the templates keep their sheet values.
    /// </summary>
    public ObjectiveInfo(ObjectiveInfo iInfo)
    {
        objectiveID = iInfo.objectiveID;
        objectiveCategory = iInfo.objectiveCategory;
        rewardCoin = iInfo.rewardCoin;
        rewardDiamond = iInfo.rewardDiamond;
        rewardHeart = iInfo.rewardHeart;
        rewardXP = iInfo.rewardXP;
        currentProgress = iInfo.currentProgress;
        totalProgress = iInfo.totalProgress;
        skipDiamond = iInfo.skipDiamond;
        weapon = iInfo.weapon;
        loopMultiplier = iInfo.loopMultiplier;
        loop = iInfo.loop;
    }

    /// <summary>
    /// Placeholder for an empty slot: ID Done, target 1, progress 0 and no rewards.
    /// </summary>
    public ObjectiveInfo()
    {
        objectiveID = ObjectiveID.Done;
        objectiveCategory = ObjectiveCategory.BossKill;
        rewardCoin = 0;
        rewardDiamond = 0;
        rewardHeart = 0;
        rewardXP = 0;
        currentProgress = 0;
        totalProgress = 1;
        skipDiamond = 1;
        weapon = WeaponID.None;
        loopMultiplier = 0;
        loop = 0;
    }

    public ObjectiveInfo(ObjectiveID iObjectiveID, ObjectiveCategory iObjectiveCategory, int iRewardCoin, int iRewardDiamond, int iRewardHeart, int iRewardXP,
        int iTotalProgress, int iSkipDiamond, WeaponID iWeapon, float iLoopMultiplier)
    {
        objectiveID = iObjectiveID;
        objectiveCategory = iObjectiveCategory;
        rewardCoin = iRewardCoin;
        rewardDiamond = iRewardDiamond;
        rewardHeart = iRewardHeart;
        rewardXP = iRewardXP;
        currentProgress = 0;
        totalProgress = iTotalProgress;
        skipDiamond = iSkipDiamond;
        weapon = iWeapon;
        loopMultiplier = iLoopMultiplier;
        loop = 0;
    }

    public void AddProgress(int iAmount)
    {
        // Progress may overshoot by any amount before clamping; the HUD icon fires on every call
        // that reaches the target, not only the first.
        currentProgress += iAmount;

        if (currentProgress >= totalProgress)
        {
            currentProgress = totalProgress;

            Singleton<HUD>.instance.ObjectiveCompleteIcon(true);
        }
    }

    public void SetProgress(int iNewProgress)
    {
        // Assigns directly, so a smaller value lowers progress; used for count objectives and for
        // restoring saved progress.
        currentProgress = iNewProgress;

        if (currentProgress >= totalProgress)
        {
            currentProgress = totalProgress;

            Singleton<HUD>.instance.ObjectiveCompleteIcon(true);
        }
    }

    public bool isCollectable()
    {
        return currentProgress >= totalProgress;
    }
}
