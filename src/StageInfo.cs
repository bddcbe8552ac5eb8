/// <summary>
/// Holds one stage's three boss ids and an unlock count that starts at 0 and is raised by
/// StageController or restored by StageModel.
/// </summary>
public class StageInfo
{
	public StageInfo(StageID iStageID, BossID[] iBosses)
	{
		this.stageID = iStageID;
		this.bosses = iBosses;
		this.unlockedFeatures = 0;
	}

	public StageID stageID { get; private set; }

	public BossID[] bosses { get; private set; }

	public int unlockedFeatures { get; private set; }

	public void IncreaseUnlockedFeatures()
	{
		this.unlockedFeatures++;
	}

	public bool IsLocked()
	{
		// The stage is open as soon as any boss with known info is Defeated or Unlocked; bosses
		// without info are skipped.
		for (int i = 0; i < this.bosses.Length; i++)
		{
			BossInfo bossInfo = Singleton<BossModel>.instance.GetBossInfo(this.bosses[i]);
			if (bossInfo != null)
			{
				if (bossInfo.bossState == BossState.Defeated || bossInfo.bossState == BossState.Unlocked)
				{
					return false;
				}
			}
		}
		return true;
	}

	public void SetUnlockedFeatures(int unlockedFeatures)
	{
		this.unlockedFeatures = unlockedFeatures;
	}
}
