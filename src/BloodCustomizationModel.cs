/*
 * Keeps the saved table of blood options, keyed by BloodID. Entries come only from the save data
 * or, when it holds none, from InitBloodCustomizations. GetSaveDict writes the table back under
 * the same "bloodCustomizations" key that LoadSaveDict reads.
 */
using UnityEngine;
using System.Collections.Generic;

public class BloodCustomizationModel : Singleton<BloodCustomizationModel>, ISavable 
{
    /// <summary>
    /// Lets LoadSaveDict, which can run before Start, force the one-time setup.
    /// </summary>
    private bool initialized = false;
    
    public Dictionary<BloodID, BloodCustomizationInfo> bloodCustomizationInfo { get; private set; }

    void Start()
    {
        if (initialized)
        {
            return;
        }
        bloodCustomizationInfo = new Dictionary<BloodID, BloodCustomizationInfo>(Comparers.BloodIDComparer);
        initialized = true;
    }

    void InitBloodCustomizations()
    {
        // Defaults: None, Red and Black start unlocked at price 0, while Zombie, Gear and Rainbow
        // start locked at 200 diamonds.
        bloodCustomizationInfo.Add(BloodID.None, new BloodCustomizationInfo(BloodID.None, 0, CustomizationUnlockType.None, true));
        bloodCustomizationInfo.Add(BloodID.Red, new BloodCustomizationInfo(BloodID.Red, 0, CustomizationUnlockType.Coin, true));
        bloodCustomizationInfo.Add(BloodID.Black, new BloodCustomizationInfo(BloodID.Black, 0, CustomizationUnlockType.None, true));
        bloodCustomizationInfo.Add(BloodID.Zombie, new BloodCustomizationInfo(BloodID.Zombie, 200, CustomizationUnlockType.Diamond, false));
        bloodCustomizationInfo.Add(BloodID.Gear, new BloodCustomizationInfo(BloodID.Gear, 200, CustomizationUnlockType.Diamond, false));
        bloodCustomizationInfo.Add(BloodID.Rainbow, new BloodCustomizationInfo(BloodID.Rainbow, 200, CustomizationUnlockType.Diamond, false));
    }

    #region Serializable
    public void LoadSaveDict(SaveDict iSaveDict) 
    {
        if (!initialized)
        {
            Start();
        }
        // Replaces the dictionary built in Start with the loaded one.
        bloodCustomizationInfo = iSaveDict.GetValueOrEmpty<Dictionary<BloodID, BloodCustomizationInfo>>("bloodCustomizations");
        if (bloodCustomizationInfo.Count == 0) //if save file does not contains bloods
        {
            InitBloodCustomizations();
        }
    }

    public SaveDict GetSaveDict() 
    {
        SaveDict saveDict = new SaveDict();

        // Stores the live dictionary, which panels also change through the shared reference.
        saveDict.Add("bloodCustomizations", bloodCustomizationInfo);

        return saveDict;
    }
    #endregion
}
