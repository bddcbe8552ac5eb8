/*
 * Keeps the three active objective slots and the ordered list they are drawn from, and saves and
 * restores them. LoadObjectiveInfo builds templates from the ObjectiveInfo sheet, plus a menu
 * order that lists every objective once, followed by the loopable ones repeated. InitObjectiveInfo
 * rebuilds the slots from the IDs, loop counts and progress that LoadSaveDict stored. A slot's
 * position in the menu order is derived from its ID and loop, and the next objective is the entry
 * after the furthest active one. Slots hold copies of templates, scaled for their loop, and an
 * exhausted list yields Done placeholders.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ObjectiveModel : Singleton<ObjectiveModel>, ISavable
{
    public ObjectiveInfo objectiveA { get; set; }
    public ObjectiveInfo objectiveB { get; set; }
    public ObjectiveInfo objectiveC { get; set; }

    /// <summary>
    /// Shared templates keyed by ID, one per distinct sheet row; the slots are built from copies of
    /// them.
    /// </summary>
    private Dictionary<ObjectiveID, ObjectiveInfo> allObjectiveInfo;

    /// <summary>
    /// Every distinct ID in sheet order, then loopableOrder appended loops - 1 times; e.g. 10
    /// objectives with 3 loopable and loops 5 give 10 + 3 * 4 = 22 entries.
    /// </summary>
    private List<ObjectiveID> objectiveMenuOrder;
    private List<ObjectiveID> loopableOrder;

    //how many times the loopable objectives are repeated in the menu order
    public int loops = 5;

    /// <summary>
    /// Saved slot state filled by LoadSaveDict and read by InitObjectiveInfo to rebuild the slots;
    /// None means there was no save.
    /// </summary>
    private ObjectiveID idA;
    private ObjectiveID idB;
    private ObjectiveID idC;
    private int progressA;
    private int progressB;
    private int progressC;
    private int loopA;
    private int loopB;
    private int loopC;

    /// <summary>
    /// Menu-order length the save last saw, used to detect objectives added to the sheet since
    /// then.
    /// </summary>
    public int totalObjectives { get; private set; }

    /// <summary>
    /// 1-based slot refilled most recently, 0 when none has been refilled since start.
    /// </summary>
    public int newestObjective { get; set; }

    protected override void Awake()
    {
        base.Awake();
        allObjectiveInfo = new Dictionary<ObjectiveID, ObjectiveInfo>(Comparers.ObjectiveIDComparer);
        objectiveMenuOrder = new List<ObjectiveID>();
        loopableOrder = new List<ObjectiveID>();
    }

    private void Start()
    {
        // Templates and menu order must exist before InitObjectiveInfo indexes into them.
        LoadObjectiveInfo();
        InitObjectiveInfo();
        newestObjective = 0;
    }

    private void InitObjectiveInfo()
    {
        //if no objs, init
        if (idA == ObjectiveID.None)
        {
            // A fresh save starts with the first three menu entries, so the menu order needs at
            // least three.
            idA = objectiveMenuOrder[0];
            idB = objectiveMenuOrder[1];
            idC = objectiveMenuOrder[2];
        }
        //else , calc loop over current idx of objs

        int idxA = GetMenuOrderIndex(idA, loopA);
        int idxB = GetMenuOrderIndex(idB, loopB);
        int idxC = GetMenuOrderIndex(idC, loopC);
        int idxTmp = idxA;
        if (idxB > idxTmp)
            idxTmp = idxB;
        if (idxC > idxTmp)
            idxTmp = idxC;

        //if new objs add, we need a false set to default, and add unchanged or this will add extra objectives
        if (totalObjectives < objectiveMenuOrder.Count)
        {
            // Done slots are refilled, in slot order, from the entries beyond the previous total.
            // For example, with 20 saved, a list now of 25, and slots A and C Done, A gets entry
            // 20 and C gets entry 21. On a fresh save no slot is Done, so only the total is
            // updated.
            int idcount = 0;
            if (idA == ObjectiveID.Done && objectiveMenuOrder.Count > totalObjectives + idcount)
            {
                idA = objectiveMenuOrder[totalObjectives + idcount];
                idcount++;
            }
            if (idB == ObjectiveID.Done && objectiveMenuOrder.Count > totalObjectives + idcount)
            {
                idB = objectiveMenuOrder[totalObjectives + idcount];
                idcount++;
            }
            if (idC == ObjectiveID.Done && objectiveMenuOrder.Count > totalObjectives + idcount)
            {
                idC = objectiveMenuOrder[totalObjectives + idcount];
            }
            totalObjectives = objectiveMenuOrder.Count;
        }

        if (idA == ObjectiveID.Done || idB == ObjectiveID.Done || idC == ObjectiveID.Done)
        {
            idxTmp = totalObjectives + 1;
        }

        // Each slot starts as a Done placeholder and is replaced by a copy of its template, scaled
        // for its saved loop and given its saved progress. A saved ID absent from the sheet throws
        // KeyNotFoundException at the lookup.
        ObjectiveInfo infoA = new ObjectiveInfo();
        if (idA != ObjectiveID.Done)
        {
            infoA = new ObjectiveInfo(allObjectiveInfo[idA]);
            if (infoA.loopMultiplier >= 1 && loopA > 0)
            {
                infoA.UpdateLoopInfo(loopA);
            }
            // SetProgress clamps to the possibly scaled target and may light the HUD completion
            // icon.
            infoA.SetProgress(progressA);
        }
        objectiveA = infoA;

        ObjectiveInfo infoB = new ObjectiveInfo();
        if (idB != ObjectiveID.Done)
        {
            infoB = new ObjectiveInfo(allObjectiveInfo[idB]);
            if (infoB.loopMultiplier >= 1 && loopB > 0)
            {
                infoB.UpdateLoopInfo(loopB);
            }
            infoB.SetProgress(progressB);
        }
        objectiveB = infoB;

        ObjectiveInfo infoC = new ObjectiveInfo();
        if (idC != ObjectiveID.Done)
        {
            infoC = new ObjectiveInfo(allObjectiveInfo[idC]);
            if (infoC.loopMultiplier >= 1 && loopC > 0)
            {
                infoC.UpdateLoopInfo(loopC);
            }
            infoC.SetProgress(progressC);
        }
        objectiveC = infoC;
    }

    private void LoadObjectiveInfo()
    {
        // Rows without a valid ID, category, target or skip cost are logged and skipped; the
        // reward, weapon and loop cells fall back to 0 or None.
        InfoDoc infoDoc = InfoDocs.GetInfoDoc("ObjectiveInfo");

        foreach (InfoDocRow infoDocRow in infoDoc)
        {
            ObjectiveID objectiveID;
            if (!infoDocRow.TryGetCell("ObjectiveID", out objectiveID, true))
            {
                Debug.LogError("ObjectiveID parsing failed at " + infoDocRow.GetCell<string>("ObjectiveID"));
                continue;
            }

            ObjectiveCategory objectiveCategory;
            if (!infoDocRow.TryGetCell("ObjectiveCategory", out objectiveCategory, true))
            {
                Debug.LogError("ObjectiveCategory parsing failed at " + objectiveID);
                continue;
            }
            
            int totalProgress = 0;
            if (!infoDocRow.TryGetCell("TotalProgress", out totalProgress, true))
            {
                Debug.LogError("TotalProgress parsing failed at " + objectiveID);
                continue;
            }

            int skipDiamond = 0;
            if (!infoDocRow.TryGetCell("CostSkip", out skipDiamond, true))
            {
                Debug.LogError("CostSkip parsing failed at " + objectiveID);
                continue;
            }

            int rewardCoin = 0;
            infoDocRow.TryGetCell("RewardCoin", out rewardCoin, true);

            int rewardDiamond = 0;
            infoDocRow.TryGetCell("RewardDiamond", out rewardDiamond, true);

            int rewardHeart = 0;
            infoDocRow.TryGetCell("RewardHeart", out rewardHeart, true);

            int rewardXP = 0;
            infoDocRow.TryGetCell("RewardXP", out rewardXP, true);

            WeaponID weapon = WeaponID.None;
            infoDocRow.TryGetCell("WeaponIDUsed", out weapon, false);

            float loopable = 0;
            infoDocRow.TryGetCell("Loopable ( 0 = Not,  1 = no change , anything else = multiplier )", out loopable, true);

            ObjectiveInfo objectiveInfo = new ObjectiveInfo(objectiveID, objectiveCategory, rewardCoin, rewardDiamond, rewardHeart, rewardXP, totalProgress, skipDiamond, weapon,  loopable);
            // A repeated ID keeps its first row's template and its first menu position.
            if (!allObjectiveInfo.ContainsKey(objectiveID))
                allObjectiveInfo.Add(objectiveID, objectiveInfo);
            if (!objectiveMenuOrder.Contains(objectiveID))
                objectiveMenuOrder.Add(objectiveID);
            // Any multiplier of 1 or more makes the objective loopable; exactly 1 repeats it
            // unscaled.
            if (!loopableOrder.Contains(objectiveID))
                if(loopable >= 1)
                    loopableOrder.Add(objectiveID);
        }

        // Starts at 1 because the base list is the first pass, so loops is the total number of
        // appearances of each loopable objective.
        for(int i = 1; i < loops; i++)
        {
            objectiveMenuOrder.AddRange(loopableOrder);
        } 
    }

    public SaveDict GetSaveDict()
    {
        SaveDict saveDict = new SaveDict();
        try
        {
            // A null slot throws here; the error is logged and the ID keys from that slot onward
            // are not written, while the loop and progress keys below still are.
            saveDict["objectiveA"] = objectiveA.objectiveID;
            saveDict["objectiveB"] = objectiveB.objectiveID;
            saveDict["objectiveC"] = objectiveC.objectiveID;
        }
        catch
        {
            Debug.LogError("Bad code, devon add try so game not break");
        }
        // Like the progress lines below, a null slot saves loop 0.
        saveDict["objectiveALoop"] = objectiveA == null ? 0 : objectiveA.loop;
        saveDict["objectiveBLoop"] = objectiveB == null ? 0 : objectiveB.loop;
        saveDict["objectiveCLoop"] = objectiveC == null ? 0 : objectiveC.loop;
        saveDict["progressA"] = objectiveA == null ? 0 : objectiveA.currentProgress;
        saveDict["progressB"] = objectiveB == null ? 0 : objectiveB.currentProgress;
        saveDict["progressC"] = objectiveC == null ? 0 : objectiveC.currentProgress;
        // Stored so the next load can tell how many menu entries this save already covered.
        saveDict["totalObjectives"] = totalObjectives;
        return saveDict;
    }

    public void LoadSaveDict(SaveDict iSaveDict)
    {
        // Missing keys give None or 0, which InitObjectiveInfo treats as a fresh start.
        idA = iSaveDict.GetValueOrDefault<ObjectiveID>("objectiveA", ObjectiveID.None);
        progressA = iSaveDict.GetValueOrDefault<int>("progressA", 0);
        loopA = iSaveDict.GetValueOrDefault<int>("objectiveALoop", 0);

        idB = iSaveDict.GetValueOrDefault<ObjectiveID>("objectiveB", ObjectiveID.None);
        progressB = iSaveDict.GetValueOrDefault<int>("progressB", 0);
        loopB = iSaveDict.GetValueOrDefault<int>("objectiveBLoop", 0);

        idC = iSaveDict.GetValueOrDefault<ObjectiveID>("objectiveC", ObjectiveID.None);
        progressC = iSaveDict.GetValueOrDefault<int>("progressC", 0);
        loopC = iSaveDict.GetValueOrDefault<int>("objectiveCLoop", 0);

        totalObjectives = iSaveDict.GetValueOrDefault<int>("totalObjectives", 0);
    }

    /// <summary>
    /// Returns the shared template, not a copy, so changing it alters every later copy.
    /// </summary>
    public ObjectiveInfo GetOriginalObjectiveInfo(int iIndex)
    {
        return allObjectiveInfo[objectiveMenuOrder[iIndex]];
    }

    public ObjectiveInfo GetOriginalObjectiveInfo(ObjectiveID iID)
    {
        return allObjectiveInfo[iID];
    }

    /// <summary>
    /// Loop 0 uses the first occurrence in the menu order. Loop n maps to base length + loopable
    /// count * (n - 1) + position in loopableOrder. For example, base 10, 3 loopable, and the
    /// second loopable at loop 2 give 10 + 3 + 1 = 14.
    /// </summary>
    public int GetMenuOrderIndex(ObjectiveID iObjID, int iLoop)
    {
        int retVal = 0;
        if(iLoop > 0)
        {
            retVal = this.allObjectiveInfo.Count + (this.loopableOrder.Count * (iLoop-1)) + loopableOrder.IndexOf(iObjID);
        }
        else
        {
            retVal = objectiveMenuOrder.IndexOf(iObjID);
        }
        return retVal;
    }

    //next view all the objectives and go to the one who is the farthest in
    public ObjectiveID GetNextObjectiveID()
    {
        // Done when the next index falls past the end of the menu order.
        ObjectiveID id = ObjectiveID.Done;
        int nextObjMenuOrderIndex = GetNextMenuOrderIndex();
        if (nextObjMenuOrderIndex < objectiveMenuOrder.Count)
        {
            id = objectiveMenuOrder[nextObjMenuOrderIndex];
        }
        return id;
    }

    /// <summary>
    /// Returns one past the furthest slot's menu index, using the same loop arithmetic as
    /// GetMenuOrderIndex. Any Done slot forces 999999, so once the list runs out every later draw
    /// is also Done.
    /// </summary>
    public int GetNextMenuOrderIndex()
    {
        int orderIdx = 0;
        int tmpIdx = 0;
        //if no objectives, return that we are at the end
        if( objectiveA.objectiveID == ObjectiveID.Done || objectiveB.objectiveID == ObjectiveID.Done || objectiveC.objectiveID == ObjectiveID.Done)
        {
            orderIdx = 999999;
        }

        if(objectiveA.loop > 0)
        {
            tmpIdx = this.allObjectiveInfo.Count + (this.loopableOrder.Count * (objectiveA.loop-1)) + loopableOrder.IndexOf(objectiveA.objectiveID);
        }
        else
        {
            tmpIdx = objectiveMenuOrder.IndexOf(objectiveA.objectiveID);
        }
        if (tmpIdx > orderIdx)
            orderIdx = tmpIdx;

        if(objectiveB.loop > 0)
        {
            tmpIdx = this.allObjectiveInfo.Count + (this.loopableOrder.Count * (objectiveB.loop-1)) + loopableOrder.IndexOf(objectiveB.objectiveID);
        }
        else
        {
            tmpIdx = objectiveMenuOrder.IndexOf(objectiveB.objectiveID);
        }
        if (tmpIdx > orderIdx)
            orderIdx = tmpIdx;

        if(objectiveC.loop > 0)
        {
            tmpIdx = this.allObjectiveInfo.Count + (this.loopableOrder.Count * (objectiveC.loop-1)) + loopableOrder.IndexOf(objectiveC.objectiveID);
        }
        else
        {
            tmpIdx = objectiveMenuOrder.IndexOf(objectiveC.objectiveID);
        }
        if (tmpIdx > orderIdx)
            orderIdx = tmpIdx;

        return orderIdx + 1;
    }

    /// <summary>
    /// Recovers the loop count from the next index: an index past the base length is loop 1, and
    /// each further block of loopableOrder.Count entries adds one. With base 10 and 3 loopable,
    /// index 14 passes 10 and 13, giving loop 2. The count check stops the while loop when nothing
    /// is loopable.
    /// </summary>
    public ObjectiveInfo GetNextObjectiveInfo()
    {
        int nextIdx = GetNextMenuOrderIndex();
        ObjectiveID id = GetNextObjectiveID();
        int loop = 0;
        //LOOP calculations
        int ctr = this.allObjectiveInfo.Count;
        if(nextIdx >= ctr)
        {
            loop++;
        }
        ctr += this.loopableOrder.Count;
        while(this.loopableOrder.Count > 0 && nextIdx >= ctr)
        {
            loop++;
            ctr += this.loopableOrder.Count;
        }

        ObjectiveInfo retVal;
        if (id != ObjectiveID.Done)
        {
            retVal = new ObjectiveInfo(allObjectiveInfo[id]);
            if (retVal.loopMultiplier >= 1 && loop > 0)
            {
                retVal.UpdateLoopInfo(loop);
            }
        }
        else
        {
            retVal = new ObjectiveInfo();
        }
        return retVal;
    }

    public int GetTotalComplete()
    {
        // The next index counts entries up to the furthest active slot, and subtracting the three
        // active slots leaves the completed ones; e.g. furthest at 7 gives 8 - 3 = 5. Past the
        // end, the count is clamped to the list length and only non-Done slots are subtracted.
        int totalCompleteObjs = GetNextMenuOrderIndex();
        int doneCount = 3;
        if (totalCompleteObjs > objectiveMenuOrder.Count)
        {
            totalCompleteObjs = objectiveMenuOrder.Count;
            if (objectiveA.objectiveID == ObjectiveID.Done)
                doneCount--;
            if (objectiveB.objectiveID == ObjectiveID.Done)
                doneCount--;
            if (objectiveC.objectiveID == ObjectiveID.Done)
                doneCount--;
        }
        int retVal = (totalCompleteObjs - doneCount);
        return retVal;
    }

    /// <summary>
    /// Fraction of totalObjectives completed, e.g. 5 of 22 gives about 0.23.
    /// </summary>
    public float GetGlobleProgress()
    {
        float retVal = 0;
        float total = totalObjectives;
        float done = GetTotalComplete();
        retVal = done / total;
        return retVal;
    }

    /// <summary>
    /// New array on each call, ordered A, B, C; replacing its elements does not change the slots.
    /// </summary>
    public ObjectiveInfo[] GetCurrentObjective()
    {
        ObjectiveInfo[] obj = new ObjectiveInfo[]
        {
            objectiveA,
            objectiveB,
            objectiveC
        };
        return obj;
    }

    //reset to check objective v1.4
    public void ResetObjectives()
    {
        // Only in test mode: clears the slots and their saved state, then InitObjectiveInfo
        // restarts from the first three menu entries while totalObjectives is kept.
        if (GameModel.isTestMode)
        {
            Debug.LogError("RESET OBJECTIVES");
            objectiveA = null;
            objectiveB = null;
            objectiveC = null;
            idA = ObjectiveID.None;
            idB = ObjectiveID.None;
            idC = ObjectiveID.None;
            progressA = 0;
            progressB = 0;
            progressC = 0;
            loopA = 0;
            loopB = 0;
            loopC = 0;

            InitObjectiveInfo();
        }
    }
}
