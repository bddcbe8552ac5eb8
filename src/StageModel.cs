/*
 * Builds one StageInfo per row of the StageInfo document on first use and saves each stage's
 * unlocked feature count under the stage's name.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageModel : Singleton<StageModel>, ISavable
{
	protected override void Awake()
	{
		base.Awake();
		if (!this.initialized)
		{
			this.InitializeStageInfo();
		}
	}

	public SaveDict GetSaveDict()
	{
		SaveDict saveDict = new SaveDict();
		foreach (KeyValuePair<StageID, StageInfo> keyValuePair in this.allStageInfo)
		{
			// Stages with no unlocks are left out; LoadSaveDict reads them back as 0.
			if (keyValuePair.Value.unlockedFeatures > 0)
			{
				saveDict.Add(keyValuePair.Key.ToString(), keyValuePair.Value.unlockedFeatures);
			}
		}
		return saveDict;
	}

	public void LoadSaveDict(SaveDict saveDict)
	{
		if (!this.initialized)
		{
			this.InitializeStageInfo();
		}
		// Every stage id from 1 to 30 is read, so each needs a StageInfo or the indexer throws;
		// save keys that are absent reset a stage to 0.
		for (int i = 1; i <= 30; i++)
		{
			StageID stageID = (StageID)i;
			int valueOrDefault = saveDict.GetValueOrDefault(stageID.ToString(), 0);
			this.allStageInfo[stageID].SetUnlockedFeatures(valueOrDefault);
		}
	}

	private void InitializeStageInfo()
	{
		this.allStageInfo = new Dictionary<StageID, StageInfo>(Comparers.StageIDComparer);
		InfoDoc infoDoc = InfoDocs.GetInfoDoc("StageInfo");
		foreach (InfoDocRow infoDocRow in infoDoc)
		{
			StageID key;
			if (!infoDocRow.TryGetCell<StageID>("StageID", out key, true))
			{
				UnityEngine.Debug.LogError("StageID parsing failed at " + infoDocRow.GetCell<string>("StageID"));
			}
			else
			{
				BossID[] array = new BossID[3];
				bool flag = true;
				for (int i = 1; i <= 3; i++)
				{
					// A row is logged and skipped if its StageID or any of Boss1 to Boss3 fails to
					// parse.
					if (!infoDocRow.TryGetCell<BossID>("Boss" + i, out array[i - 1], true))
					{
						UnityEngine.Debug.LogError(string.Concat(new object[]
						{
							"Boss",
							i,
							" parsing failed at ",
							infoDocRow.GetCell<string>("StageID")
						}));
						flag = false;
						break;
					}
				}
				if (flag)
				{
					StageInfo value = new StageInfo(key, array);
					// Add throws on a duplicate StageID row.
					this.allStageInfo.Add(key, value);
				}
			}
		}
		this.initialized = true;
	}

	public StageInfo GetStageInfo(StageID stageID)
	{
		StageInfo result;
		// Returns null for an id that has no row.
		this.allStageInfo.TryGetValue(stageID, out result);
		return result;
	}

	public Dictionary<StageID, StageInfo> allStageInfo;

	private bool initialized;
}
