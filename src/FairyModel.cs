/*
 * Loads the fairy bonus table once on Awake from the "FairyInfo" info document into a dictionary
 * keyed by bonus ID, which FairyController reads for its weighted roll and its Coins fallback.
 * Rows with a cell that fails to parse are logged and skipped instead of stopping the load.
 */
using UnityEngine;
using System.Collections.Generic;

public class FairyModel : Singleton<FairyModel> {

    public Dictionary<FairyBonusID, FairyBonusInfo> allFairyInfo { get; private set; }

    protected override void Awake() {
        base.Awake();
        LoadFairyInfo();
    }


    /// <summary>
    /// The cells are parsed in turn and the first failure skips the whole row, so that bonus can
    /// never be rolled. A second row with the same ID makes Add throw, ending the load at that row.
    /// </summary>
    void LoadFairyInfo() {
        allFairyInfo = new Dictionary<FairyBonusID, FairyBonusInfo>(Comparers.FairyBonusIDComparer);

        InfoDoc infoDoc =  InfoDocs.GetInfoDoc("FairyInfo");        
        foreach (InfoDocRow row in infoDoc) {
            FairyBonusID fairyBonusID;
            if (!row.TryGetCell<FairyBonusID>("FairyBonusID", out fairyBonusID, true)) {
                Debug.LogError("FairyBonusID parsing failed at " + row.GetCell<string>("FairyBonusID"));
                continue;
            }
            int duration;
            if (!row.TryGetCell<int>("Duration", out duration, true)) {
                Debug.LogError("Duration parsing failed at " + fairyBonusID);
                continue;
            }
            float magnitude;
            if (!row.TryGetCell<float>("Magnitude", out magnitude, true)) {
                Debug.LogError("Magnitude parsing failed at " + fairyBonusID);
                continue;
            }
            float chance;
            if (!row.TryGetCell<float>("Chance", out chance, true)) {
                Debug.LogError("Chance parsing failed at " + fairyBonusID);
                continue;
            }
            bool movie;
            if (!row.TryGetCell<bool>("Movie", out movie, true)) {
                Debug.LogError("Movie parsing failed at " + fairyBonusID);
                continue;
            }

            FairyBonusInfo fairyInfo = new FairyBonusInfo(fairyBonusID, duration, magnitude, chance, movie);
            allFairyInfo.Add(fairyBonusID, fairyInfo);
        }
    }

    /// <summary>
    /// Returns null for an unknown ID where the indexer would throw.
    /// </summary>
    public FairyBonusInfo GetFairyInfo(FairyBonusID fairyBonusID) {
        if (!allFairyInfo.ContainsKey(fairyBonusID)) {
            return null;
        }

        return allFairyInfo[fairyBonusID];
    }

}
