/*
 * Manages the boss characters in the scene and composites their sprite sheets. The spawn methods
 * instantiate a boss prefab, initialise it and register it in allBosses under its owner's player
 * ID, so spawning for an owner that already has a boss destroys the old one; remote owners are
 * also given one of three alternate sprite folders. Reset, revive, kill and lookup methods all
 * work through that dictionary. The texture half builds a sheet by copying each customization
 * part's PNG into a blank texture at positions from BossCustomizationModel, tints nose parts by
 * skin, and caches the result as a PNG under persistentDataPath.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class BossController : Singleton<BossController> {
    /// <summary>
    /// Template instantiated by Spawn for regular bosses; special bosses load their own prefabs
    /// from Resources instead.
    /// </summary>
    public GameObject bossPrefab;

    /// <summary>
    /// One entry per owner player ID, with the local boss under the login name. A value can refer
    /// to a destroyed object, which is why lookups test for null before use.
    /// </summary>
    Dictionary<string, BossScript> allBosses;

    public BossDeathDelegate bossDeathDelegate;
    public BossWokeUpDelegate bossWokeUpDelegate;

    /// <summary>
    /// Sprite folder chosen for each remote owner. It is kept after the boss is removed, so a later
    /// respawn for the same owner gets the same folder.
    /// </summary>
    Dictionary<string, string> ownerSheets;
	
	/// <summary>
	/// Gates both reading and writing of the PNG sheet cache; when false, each load rebuilds the
	/// sheet.
	/// </summary>
	bool useCaching = true;

    /// <summary>
    /// base.Awake runs first so the singleton base class can do its setup before the dictionaries
    /// are created.
    /// </summary>
    protected override void Awake() {
        base.Awake();
        allBosses = new Dictionary<string, BossScript>();
        ownerSheets = new Dictionary<string, string>();
    }

    /// <summary>
    /// Falls back to the JoeOffice boss at the origin with default HP when no last boss has been
    /// recorded. The spawn is always for the local player.
    /// </summary>
    public BossScript SpawnLastBoss() {
        BossInfo iLastBossInfo = BossModel.instance.lastBossInfo;
        if (iLastBossInfo == null) {
            return BossController.instance.SpawnBoss(BossID.JoeOffice, AccountModel.instance.loginName, Vector3.zero, BossScript.DEFAULT_MAX_HP);    
        }
        return BossController.instance.SpawnBoss(iLastBossInfo, AccountModel.instance.loginName, Vector3.zero, BossScript.DEFAULT_MAX_HP);
    }

    /// <summary>
    /// Returns null for BossID.Custom, because a custom boss needs a full BossInfo. For the local
    /// player it records the spawned boss as the last boss and starts a boss battle only when the
    /// boss state is Unlocked.
    /// </summary>
    public BossScript SpawnBoss(BossID bossID, string ownerPlayerID, Vector3 spawnPosition, float hp, float lastKillTime = 0) {
        BossScript iBossScript = null;
        // A non-custom boss for the local player clears the custom boss selection in the bosses
        // panel.
        if (ownerPlayerID == AccountModel.instance.loginName && bossID != BossID.Custom) {
            BossesPanel.instance.ResetCustomBoss();
        }
        if (bossID == BossID.Custom) {
            Debug.LogError("Can't Spawn A Custom Boss with a Boss ID Method");
        }
        else {
            iBossScript = Spawn(ownerPlayerID, spawnPosition, hp, lastKillTime);
            // Customization is loaded after Spawn has registered the boss and set its sheet paths.
            iBossScript.LoadSetBossCustomization(bossID);
            if (ownerPlayerID == AccountModel.instance.loginName) {
                BossModel.instance.lastBossInfo = iBossScript.currentBossInfo;
                if (iBossScript.currentBossInfo.bossState == BossState.Unlocked) {
                    BossBattleController.instance.StartBossBattle(iBossScript, bossID);
                }
            }
        }
        return iBossScript;
    }

    /// <summary>
    /// saveAsLastBoss only affects custom bosses. Non-custom info is handed to the BossID overload,
    /// which records the last boss for the local player without checking this flag.
    /// </summary>
    public BossScript SpawnBoss(BossInfo iInfo, string ownerPlayerID, Vector3 spawnPosition, float hp, float lastKillTime = 0, bool saveAsLastBoss = true) {
        BossScript iBossScript = null;
        if (ownerPlayerID == AccountModel.instance.loginName && iInfo.bossID != BossID.Custom) {
            BossesPanel.instance.ResetCustomBoss();
        }
        if (iInfo.bossID != BossID.Custom) {
            iBossScript = SpawnBoss(iInfo.bossID,ownerPlayerID, spawnPosition, hp, lastKillTime);
        }
        else {
            iBossScript = Spawn(ownerPlayerID, spawnPosition, hp, lastKillTime);
            iBossScript.LoadBossCustomization(iInfo);
            if (ownerPlayerID == AccountModel.instance.loginName) {
                if (saveAsLastBoss) {
                    BossModel.instance.lastBossInfo = iBossScript.currentBossInfo;
                }
            }
        }
        return iBossScript;
    }

    /// <summary>
    /// iMap is the 1-based custom boss slot. For the local player the resulting info is always
    /// recorded as the last boss.
    /// </summary>
    public BossScript SpawnCustomBoss(int iMap, string ownerPlayerID, Vector3 spawnPosition, float hp,float lastKillTime = 0) {
        BossScript iBossScript = Spawn(ownerPlayerID, spawnPosition, hp,lastKillTime);
        iBossScript.LoadCustomBossCustomization(iMap);
        if (ownerPlayerID == AccountModel.instance.loginName) {
            BossModel.instance.lastBossInfo = iBossScript.currentBossInfo;
        }

        return iBossScript;
    }

    /// <summary>
    /// Shared core of the regular spawns. The last kill time is set before InitScriptWithHP, and
    /// the sheet paths are changed before InitAllLWFParts, so the parts are built from the chosen
    /// folder.
    /// </summary>
    BossScript Spawn(string ownerPlayerID, Vector3 spawnPosition, float hp, float lastKillTime = 0) {

        GameObject iBossGO = Instantiate(bossPrefab, spawnPosition, Quaternion.identity) as GameObject;
        BossScript iBossScript = iBossGO.GetComponent<BossScript>();
        iBossScript.SetLastKillTime(lastKillTime);
        iBossScript.InitScriptWithHP(hp, ownerPlayerID);

        // Any boss already registered for this owner is destroyed and its entry removed. Removing
        // the entry first lets Add succeed, since Add throws on a duplicate key.
        if(allBosses.ContainsKey(ownerPlayerID))
        {
            if(allBosses[ownerPlayerID] != null)
            {
                Destroy(allBosses[ownerPlayerID].gameObject);
            }
            allBosses.Remove(ownerPlayerID);
        }

        allBosses.Add(ownerPlayerID, iBossScript);

        // Only remote bosses get an alternate sheet; the local boss keeps the prefab's own texture
        // paths.
        if(ownerPlayerID != AccountModel.instance.loginName) {
            if(ownerSheets.ContainsKey(ownerPlayerID)) {
                iBossScript.ChangeAllTexturePathsTo(ownerSheets[ownerPlayerID]);
            }
            else {
                // Count already includes the new boss, and the local boss, if present, is
                // excluded. With the local boss and a first remote, the count is 2, so (2-2)%3 = 0
                // and the folder is Boss0. The next new remote gives 1 and then 2, and the fourth
                // gives 3%3 = 0, so Boss0 is reused.
                int position = (allBosses.Count - (allBosses.ContainsKey(AccountModel.instance.loginName) ? 2 : 1)) % 3;
                string otherBossSheetPath = "LWFSprites/Boss" + position + "/";
                iBossScript.ChangeAllTexturePathsTo(otherBossSheetPath);
                ownerSheets[ownerPlayerID] = otherBossSheetPath;
            }
        }

        iBossScript.InitAllLWFParts();

        // Listeners are told only after registration and part setup, so they receive a fully
        // initialised boss.
        if (GameController.instance.BossSpawnedDelegate != null) {
            GameController.instance.BossSpawnedDelegate(iBossScript);
        }

        return iBossScript;
    }
    
    /// <summary>
    /// Unlike Spawn, this method sets no alternate sheet path and does not itself raise
    /// BossSpawnedDelegate.
    /// </summary>
    public void SpawnSpecialBoss(BossSpecialType bossType,BossInfo bossInfo, string ownerPlayerID,
                                 Vector3 spawnPosition, float hp, float lastKillTime = 0)
    {
        if (ownerPlayerID == AccountModel.instance.loginName) {
            BossesPanel.instance.ResetCustomBoss();
        }
        // z is forced to 0 so the boss sits on the same plane as the others.
        spawnPosition.z = 0;
        string path = string.Empty;
        switch(bossType)
        {
        case BossSpecialType.FROG:
            path = "FrogBossPrefab";
            break;
        case BossSpecialType.SNOWMAN:
            path = "SnowmanBossPrefab";
            break;
        case BossSpecialType.SKELETON:
            path = "SkeletonBossPrefab";
            break;
        case BossSpecialType.DUPLICATEBOSS:
            path = "DuplicateBossPrefab";
            break;
        case BossSpecialType.TINYBOSS:
            path = "TinyBossPrefab";
            break;
        }

        // An unrecognised type ends here without spawning anything.
        if(path == string.Empty)
        {
            return;
        }

        // This local variable shadows the bossPrefab field, so the field's prefab is not used on
        // this path.
        GameObject bossPrefab = Resources.Load("Boss/" + path) as GameObject;
        GameObject bossGO = Instantiate(bossPrefab, spawnPosition, Quaternion.identity) as GameObject;
        BossScript iBossScript = null;
        // Each prefab carries its own BossScript subclass, so the component type must match the
        // prefab chosen in the first switch.
        switch(bossType)
        {
        case BossSpecialType.FROG:
             iBossScript = bossGO.GetComponent<BossFrogScript>();
            break;
        case BossSpecialType.SNOWMAN:
             iBossScript = bossGO.GetComponent<BossSnowmanScript>();
            break;
        case BossSpecialType.SKELETON:
             iBossScript = bossGO.GetComponent<BossSkeletonScript>();
            break;
        case BossSpecialType.DUPLICATEBOSS:
             iBossScript = bossGO.GetComponent<BossDuplicateScript>();
            break;
        case BossSpecialType.TINYBOSS:
             iBossScript = bossGO.GetComponent<BossTinyScript>();
            break;
        }

        iBossScript.SetLastKillTime(lastKillTime);
        iBossScript.InitScriptWithHP(hp, ownerPlayerID);

        // Duplicate and tiny bosses are never put in allBosses. They do not replace the owner's
        // main boss, and GetBoss, RemoveBoss and ResetBoss cannot find them. Instead they build
        // their parts and load customization here.
        if(bossType != BossSpecialType.DUPLICATEBOSS && bossType != BossSpecialType.TINYBOSS)
        {
            if(allBosses.ContainsKey(ownerPlayerID))
            {
                if(allBosses[ownerPlayerID] != null)
                {
                    Destroy(allBosses[ownerPlayerID].gameObject);
                }
                allBosses.Remove(ownerPlayerID);
            }

            allBosses.Add(ownerPlayerID, iBossScript);
        }
        else
        {
            iBossScript.InitAllLWFParts();
            iBossScript.LoadBossCustomization(bossInfo);
        }

        // lastBossInfo is first set to the passed info and then, after LoadSkeletonBoss, replaced
        // by whatever the boss now reports as its current info.
        if (ownerPlayerID == AccountModel.instance.loginName) {
            BossModel.instance.lastBossInfo = bossInfo;
        }

        iBossScript.LoadSkeletonBoss(bossInfo);
        if (ownerPlayerID == AccountModel.instance.loginName) {
            BossModel.instance.lastBossInfo = iBossScript.currentBossInfo;
        }
    }

    /// <summary>
    /// Removal goes by owner ID. It removes whatever boss is registered for that owner, which may
    /// not be this instance, for example a duplicate boss.
    /// </summary>
    public void RemoveBoss(BossScript bossScript) {
        RemoveBoss(bossScript.ownerPlayerID);
    }

    /// <summary>
    /// An entry whose object is already destroyed is just dropped from the dictionary. An unknown
    /// owner is ignored.
    /// </summary>
    public void RemoveBoss(string ownerPlayerID) {

        if (allBosses.ContainsKey(ownerPlayerID)) {
            if (allBosses[ownerPlayerID] != null) {
                Destroy(allBosses[ownerPlayerID].gameObject);
            }
            
            allBosses.Remove(ownerPlayerID);
        }
    }

    public void RemoveAllBosses() {
        // The keys are copied first because RemoveBoss changes the dictionary, which would break a
        // direct enumeration.
        List<string> allKeys = new List<string>(allBosses.Keys);
        for (int i = 0; i < allKeys.Count; i++) {
            RemoveBoss(allKeys[i]);
        }
    }

    /// <summary>
    /// Only the passed boss's owner is used. The registered boss for that owner is respawned at the
    /// given position with its current info, HP and last kill time, and Spawn destroys the old
    /// instance.
    /// </summary>
    public void ResetBoss(BossScript boss, Vector3 iPostion) {
        string iOwnerPlayerID = boss.ownerPlayerID;
        if (allBosses.ContainsKey(iOwnerPlayerID) && allBosses[iOwnerPlayerID] != null) {
            BossScript currBoss = allBosses[iOwnerPlayerID];

            if (iPostion.z != 0) {
                iPostion.z = 0;
            }

            SpawnBoss(currBoss.currentBossInfo, iOwnerPlayerID, iPostion, currBoss.currentHP, currBoss.lastKillTime);
        }
    }

    public void ResetBoss(BossScript boss) {
        if (boss != null) {
            ResetBoss(boss.ownerPlayerID);    
        }        
    }

    /// <summary>
    /// Respawns the owner's boss at the origin, keeping its info, HP and last kill time. A crown
    /// boss is not saved as the last boss, and its crown flag is set again on the new instance
    /// because the respawn builds a fresh object.
    /// </summary>
    public void ResetBoss(string ownerID) {
        if (allBosses.ContainsKey(ownerID) && allBosses[ownerID] != null) {
            BossScript currBoss = allBosses[ownerID];
            bool isCrown = currBoss.IsCrownBoss();
            BossScript nBoss = SpawnBoss(currBoss.currentBossInfo, ownerID, Vector3.zero, currBoss.currentHP, currBoss.lastKillTime, !isCrown);
            if (isCrown) {
                nBoss.SetCrownBoss(true);
            }
        }
    }

    public void ResetAllBosses() {
        // Keys are copied because each respawn removes and re-adds an entry.
        List<string> bossIDList = new List<string>(allBosses.Keys);
        foreach (string iBossID in bossIDList) {
            ResetBoss(iBossID);
        }
    }

    public void ReviveBoss(string ownerPlayerID) {
        if (allBosses.ContainsKey(ownerPlayerID) && allBosses[ownerPlayerID] != null) {
            ReviveBoss(allBosses[ownerPlayerID]);            
        }
    }

    public void ReviveBoss(BossScript bossScript) {
        bossScript.ReviveBoss();
    }

    /// <summary>
    /// Enumerates the dictionary directly, so ReviveBoss must not add or remove entries.
    /// </summary>
    public void ReviveAllBosses() {
        foreach (BossScript boss in allBosses.Values) {
            if (boss.bossDead) {
                ReviveBoss(boss);
            }
        }
    }

    public void KillBoss(string ownerPlayerID) {
        if (allBosses.ContainsKey(ownerPlayerID) && allBosses[ownerPlayerID] != null) {
            KillBoss(allBosses[ownerPlayerID]);                        
        }
    }

    public void KillBoss(BossScript bossScript) {
        bossScript.KillBoss(true);
    }
    
    public void TEST_KillBoss(BossScript bossScript) {
        bossScript.TEST_KillBoss();
    }

    public BossScript GetLocalBoss() {
        if (allBosses.ContainsKey(AccountModel.instance.loginName)) {
            return allBosses[AccountModel.instance.loginName];
        }
        return null;
    }

    /// <summary>
    /// Compares squared distances to each boss's head, which ranks the same as real distances
    /// without a square root. The first boss seeds the minimum, so the initial 10000000 is never
    /// compared against. Ties keep the earlier entry, and an empty dictionary returns null.
    /// </summary>
    public BossScript GetClosestBoss(Vector3 worldPosition) {
        BossScript closestBoss = null;
        float closestMagnitude = 10000000;
        foreach (KeyValuePair<string, BossScript> keyBoss in allBosses) {
            if (closestBoss == null) {
                closestBoss = keyBoss.Value;
                Vector3 distance = worldPosition - keyBoss.Value.head.transform.position;
                closestMagnitude = distance.sqrMagnitude;
            }
            else {                
                float currMagnitude = (worldPosition - keyBoss.Value.head.transform.position).sqrMagnitude;
                if (currMagnitude < closestMagnitude) {
                    closestMagnitude = currMagnitude;
                    closestBoss = keyBoss.Value;
                }
            }
        }
        return closestBoss;
    }

    public BossScript GetBoss(string playerID) {
        if (allBosses.ContainsKey(playerID)) {
            return allBosses[playerID];
        }
        return null;
    }

    /// <summary>
    /// Returns a snapshot copy, so callers can remove or respawn bosses while walking the array.
    /// </summary>
    public BossScript[] GetAllBosses() {
        BossScript[] allBossesArray = new BossScript[allBosses.Count];
        allBosses.Values.CopyTo(allBossesArray, 0);
        return allBossesArray;
    }

    public void UpdateLocalBossID() {
        // The local boss may have been registered under an empty owner before login. It is moved
        // under the login name and takes that name as its owner, so lookups by its owner find it.
        if (allBosses.ContainsKey(string.Empty)) {
            allBosses[AccountModel.instance.loginName] = allBosses[string.Empty];
            // While the login name is still empty, the line above writes the entry onto itself and
            // nothing is removed.
            if (AccountModel.instance.loginName != string.Empty) {
                allBosses.Remove(string.Empty);
                if (allBosses[AccountModel.instance.loginName] != null) {
                    allBosses[AccountModel.instance.loginName].ownerPlayerID = AccountModel.instance.loginName;
                }
            }
        }        
    }

    /// <summary>
    /// The default custom boss has White skin, the JoeOffice clothing, shoes, beard, eyes, hair and
    /// mouth, and no nose, blemish, hat or glasses.
    /// </summary>
    public void AddNewCustomBoss() {
        BossInfo newBossInfo = new BossInfo(BossID.Custom, SkinID.White, ClothingID.JoeOffice,
                                            ShoeID.JoeOffice, BeardID.JoeOffice, EyeID.JoeOffice, HairID.JoeOffice, 
                                            NoseID.None, FaceBlemishID.None, HatID.None, GlassesID.None, MouthID.JoeOffice, BossVoiceID.Default);
        AddNewCustomBoss(newBossInfo);   
    }

    public void AddNewCustomBoss(BossInfo iInfo) {
        BossModel iModel = BossModel.instance;
        // At most 10 custom bosses are kept. Once 10 exist, further adds are ignored without
        // notice.
        if (iModel.GetCustomBossCount() < 10) {
            iModel.AddCustomBoss(iInfo);
            BossesPanel.instance.AddCustomBossItem();
        } 
    }

    /// <summary>
    /// Paints every part straight onto the renderer's current main texture, in the same order as
    /// CreateSheet. Nose and face blemish go last through their own method, since
    /// SwitchCustomization rejects the Nose category.
    /// </summary>
    public void SwitchAllCustomization(MeshRenderer iBoss, BossInfo iInfo) {    
        SwitchCustomization(iBoss, BossCustomizationCategory.Beard,  (int)iInfo.beardID);
        SwitchCustomization(iBoss, BossCustomizationCategory.Clothes, (int)iInfo.clothingID);                
        SwitchCustomization(iBoss, BossCustomizationCategory.Eye,  (int)iInfo.eyeID);            
        SwitchCustomization(iBoss, BossCustomizationCategory.Glasses,  (int)iInfo.glassesID);                           
        SwitchCustomization(iBoss, BossCustomizationCategory.Hair, (int)iInfo.hairID);            
        SwitchCustomization(iBoss, BossCustomizationCategory.Hat, (int)iInfo.hatID);
        SwitchCustomization(iBoss, BossCustomizationCategory.Mouth,  (int)iInfo.mouthID);
        SwitchCustomization(iBoss, BossCustomizationCategory.Shoe, (int)iInfo.shoeID);             
        SwitchCustomization(iBoss, BossCustomizationCategory.Skin, (int)iInfo.skinID);
        SwitchNoseCustomization(iBoss,(int)iInfo.noseID, (int)iInfo.faceBlemishID, iInfo.skinID);            
    }

    /// <summary>
    /// The int is cast back to the category's enum, and its ToString name becomes the last folder
    /// segment. A value with no named member would give its number instead. The renderer's main
    /// texture must be a Texture2D, and it is modified in place at Normal size.
    /// </summary>
    public void SwitchCustomization(MeshRenderer iBoss, BossCustomizationCategory iCategory, int iCustomization) {
        if (iCategory == BossCustomizationCategory.Nose) {
            Debug.LogError("Should use SwitchNoseCustomization instead");
            return;
        }

        Texture2D iTexture = iBoss.material.mainTexture as Texture2D;
        string folderPath = "Boss/BossSprites/";

        switch(iCategory) {
        case BossCustomizationCategory.Beard:
            folderPath += "Beard/" + ((BeardID)iCustomization).ToString();
            break;
        case BossCustomizationCategory.Clothes:
            folderPath += "Clothes/" + ((ClothingID)iCustomization).ToString();
            break;
        case BossCustomizationCategory.Eye:
            folderPath += "Eye/" + ((EyeID)iCustomization).ToString();
            break;
        case BossCustomizationCategory.Glasses:
            folderPath += "Glasses/" + ((GlassesID)iCustomization).ToString();
            break;
        case BossCustomizationCategory.Hair:
            folderPath += "Hair/" + ((HairID)iCustomization).ToString();
            break;
        case BossCustomizationCategory.Hat:
            folderPath += "Hat/" + ((HatID)iCustomization).ToString();
            break;
        case BossCustomizationCategory.Mouth:
            folderPath += "Mouth/" + ((MouthID)iCustomization).ToString();
            break;
        case BossCustomizationCategory.Shoe:
            folderPath += "Shoe/" + ((ShoeID)iCustomization).ToString();
            break;
        case BossCustomizationCategory.Skin:
            folderPath += "Skin/" + ((SkinID)iCustomization).ToString();
            break;
        }

        ApplyTexture(folderPath,iCategory,iTexture, BossSizeLWF.Normal);
    }

    /// <summary>
    /// For each layout entry of the category, loads the part PNG and copies its pixels into
    /// iTexture at the layout point. If the part is missing, it tries the Left variant of a Right
    /// file and then the same file from the None folder. Each layout key needs an underscore and a
    /// dot, or the Substring calls throw.
    /// </summary>
    void ApplyTexture(string iFolderPath,  BossCustomizationCategory iCategory,Texture2D iTexture, BossSizeLWF iSize = BossSizeLWF.Normal) {        
        if (iCategory == BossCustomizationCategory.Nose) {
            Debug.LogError("Should use ApplyNoseTexture instead");
            return;
        }
        Dictionary<string, BossCustomizationLayout> iLayouts = BossCustomizationModel.instance.GetLayoutsFor(iCategory);
        foreach(KeyValuePair<string, BossCustomizationLayout> kvPair in iLayouts) {
            string textureFilePath = kvPair.Key;
            // The folder's last segment is inserted after the key's first underscore, and the
            // extension is then dropped. For the key "X_Y.png" and the folder ".../Hair/Z", the
            // path becomes "X_Z_Y.png" and then "X_Z_Y", loaded from ".../Hair/Z/X_Z_Y".
            textureFilePath = textureFilePath.Substring(0, textureFilePath.IndexOf("_") + 1) + 
                              iFolderPath.Substring(iFolderPath.LastIndexOf("/") + 1) + 
                              textureFilePath.Substring(textureFilePath.IndexOf("_"));
            textureFilePath = textureFilePath.Substring(0, textureFilePath.LastIndexOf("."));
            Texture2D texture = Resources.Load(iFolderPath + "/" + textureFilePath, typeof(Texture2D)) as Texture2D;
            if (texture == null) {
                if (textureFilePath.Contains("Right")) {
                    //try Left instead
                    string leftTextureFilePath = textureFilePath.Replace("Right", "Left");
                    texture = Resources.Load(iFolderPath + "/" + leftTextureFilePath, typeof(Texture2D)) as Texture2D;
                    if (texture == null) {
                        // The None name keeps only the text from the last underscore. For "X_Z_Y"
                        // it is "X_None_Y" in ".../Hair/None".
                        string noneTextureFilePath = textureFilePath.Substring(0, textureFilePath.IndexOf("_") + 1) + 
                                                    "None" + 
                                                    textureFilePath.Substring(textureFilePath.LastIndexOf("_"));
                        string noneFolderPath = iFolderPath.Substring(0, iFolderPath.LastIndexOf("/") + 1) + "None";
                        texture = Resources.Load(noneFolderPath + "/" + noneTextureFilePath, typeof(Texture2D)) as Texture2D;                            
                    }          
                }
                else {
                    string noneTextureFilePath = textureFilePath.Substring(0, textureFilePath.IndexOf("_") + 1) + 
                                                "None" + 
                                                textureFilePath.Substring(textureFilePath.LastIndexOf("_"));
                    string noneFolderPath = iFolderPath.Substring(0, iFolderPath.LastIndexOf("/") + 1) + "None";
                    texture = Resources.Load(noneFolderPath + "/" + noneTextureFilePath, typeof(Texture2D)) as Texture2D; 
                }                           

                if (texture == null) {                    
                    Debug.LogError("Cant find: " + iFolderPath + "/" + textureFilePath);
                }                
            }
            
            // Rotated layout entries are stored turned in the sheet, so the part is turned before
            // it is copied.
            if (kvPair.Value.rotated) {
                RotateTexture(texture);
            }

            Vector2 iCoords = kvPair.Value.point;
            
            // Small halves and Tiny quarters both the part and its position. A 64×32 part at (100,
            // 50) becomes 32×16 at (50, 25). Odd sizes truncate.
            if (iSize == BossSizeLWF.Small) {
                TextureScale.Bilinear( texture, texture.width / 2, texture.height / 2);
                iCoords/= 2;
            }
            else if (iSize == BossSizeLWF.Tiny) {
                TextureScale.Bilinear( texture, texture.width / 4, texture.height / 4);
                iCoords/= 4;
            }


            Color32[] colorPixels = texture.GetPixels32();
            // SetPixels32 replaces the block, with no blending. Where parts overlap, the part
            // written later wins, including its transparent pixels.
            iTexture.SetPixels32((int)iCoords.x, (int)iCoords.y, texture.width, texture.height, colorPixels);     
            iTexture.Apply();   
            // Unloading after the copy means the next Resources.Load reads the asset again rather
            // than reusing this rotated or scaled copy.
            Resources.UnloadAsset(texture);    
        }
    }

    /// <summary>
    /// Pixels are read before Resize because Resize does not keep the old contents. After the swap,
    /// width is the old height. New pixel (column j, row i) takes old pixel (column height-1-i, row
    /// j), so a 2 wide by 3 tall part becomes 3 wide by 2 tall.
    /// </summary>
    void RotateTexture(Texture2D iTexture) {
        Color32[] colorPixels = iTexture.GetPixels32();
        Color32[] rotatedPixels = new Color32[colorPixels.Length]; 

        iTexture.Resize(iTexture.height, iTexture.width);        
        int width = iTexture.width; 
        int height = iTexture.height; 
        for(int i = 0; i < height; i ++) { 
            int arrayIndex = i*width; 
            int ass = height-i-1;
            for(int j = 0; j < width; j++) {
                rotatedPixels[j+arrayIndex] = colorPixels[ass+j*height];
            }
        }
        iTexture.SetPixels32(rotatedPixels);
    }

    /// <summary>
    /// The nose and face blemish share the Nose layouts, so both folders are passed together and
    /// each layout picks one of them by name.
    /// </summary>
    public void SwitchNoseCustomization(MeshRenderer iBoss, int iNoseCustomization, int iFaceBlemishCustomization, SkinID iSkin) {
        Texture2D iTexture = iBoss.material.mainTexture as Texture2D;
        string folderPath = "Boss/BossSprites/";
        folderPath += "Nose/" +  ((NoseID)iNoseCustomization).ToString();
        string folderPath2 = "Boss/BossSprites/";
        folderPath2 += "FaceBlemish/" +  ((FaceBlemishID)iFaceBlemishCustomization).ToString();
        ApplyNoseTexture(folderPath, folderPath2, iTexture, iSkin);
    }

    /// <summary>
    /// Works like ApplyTexture, but layout keys containing "FaceBlemish" read from the blemish
    /// folder and are never tinted. Nose parts are multiplied by the skin's nose colour unless they
    /// fell back to the None file without a Right-to-Left attempt, or were not found at all.
    /// </summary>
    void ApplyNoseTexture(string iNoseFolderPath, string iFBFolderPath, Texture2D iTexture, SkinID iSkin, BossSizeLWF iSize = BossSizeLWF.Normal) {       
        Dictionary<string, BossCustomizationLayout> iLayouts = BossCustomizationModel.instance.GetLayoutsFor(BossCustomizationCategory.Nose);
        foreach(KeyValuePair<string, BossCustomizationLayout> kvPair in iLayouts) {
            string textureFilePath = kvPair.Key;
            bool isColored = true;
            string iFolderPath = iNoseFolderPath;

            if (textureFilePath.Contains("FaceBlemish")) {
                iFolderPath = iFBFolderPath;
                isColored = false;
            }
            textureFilePath = textureFilePath.Substring(0, textureFilePath.IndexOf("_") + 1) + 
                                iFolderPath.Substring(iFolderPath.LastIndexOf("/") + 1) + 
                                textureFilePath.Substring(textureFilePath.IndexOf("_"));
            textureFilePath = textureFilePath.Substring(0, textureFilePath.LastIndexOf("."));
            Texture2D texture = Resources.Load(iFolderPath + "/" + textureFilePath, typeof(Texture2D)) as Texture2D;
            if (texture == null) {
                if (textureFilePath.Contains("Right")) {
                    //try Left instead
                    string leftTextureFilePath = textureFilePath.Replace("Right", "Left");
                    texture = Resources.Load(iFolderPath + "/" + leftTextureFilePath, typeof(Texture2D)) as Texture2D;
                    if (texture == null) {
                        string noneTextureFilePath = textureFilePath.Substring(0, textureFilePath.IndexOf("_") + 1) + 
                                                    "None" + 
                                                    textureFilePath.Substring(textureFilePath.LastIndexOf("_"));
                        string noneFolderPath = iFolderPath.Substring(0, iFolderPath.LastIndexOf("/") + 1) + "None";
                        texture = Resources.Load(noneFolderPath + "/" + noneTextureFilePath, typeof(Texture2D)) as Texture2D;                            
                    }          
                }
                else {
                    isColored = false;
                    string noneTextureFilePath = textureFilePath.Substring(0, textureFilePath.IndexOf("_") + 1) + 
                                                "None" + 
                                                textureFilePath.Substring(textureFilePath.LastIndexOf("_"));
                    string noneFolderPath = iFolderPath.Substring(0, iFolderPath.LastIndexOf("/") + 1) + "None";
                    texture = Resources.Load(noneFolderPath + "/" + noneTextureFilePath, typeof(Texture2D)) as Texture2D; 
                }                           

                if (texture == null) {
                    isColored = false;
                    Debug.LogError("Cant find: " + iFolderPath + "/" + textureFilePath);
                }                
            }
            
            if (kvPair.Value.rotated) {
                RotateTexture(texture);
            }

            Vector2 iCoords = kvPair.Value.point;
            
            if (iSize == BossSizeLWF.Small) {
                TextureScale.Bilinear( texture, texture.width / 2, texture.height / 2);
                iCoords/= 2;
            }
            else if (iSize == BossSizeLWF.Tiny) {
                TextureScale.Bilinear( texture, texture.width / 4, texture.height / 4);
                iCoords/= 4;
            }


            Color32[] colorPixels = texture.GetPixels32();

            if (isColored) {
                // Skins with no case here, such as White, keep the white nose colour.
                Color nosePartColor = GameConstants.NOSE_COLOR_WHITE;
                switch(iSkin) {                    
                    case SkinID.Dark:
                        nosePartColor = GameConstants.NOSE_COLOR_DARK;
                        break;
                    case SkinID.Frankenstein:
                        nosePartColor = GameConstants.NOSE_COLOR_FRANKENSTEIN;
                        break;
                    case SkinID.Pale:
                        nosePartColor = GameConstants.NOSE_COLOR_PALE;
                        break;
                    case SkinID.Purple:
                        nosePartColor = GameConstants.NOSE_COLOR_PURPLE;
                        break;
                    case SkinID.Robot:
                        nosePartColor = GameConstants.NOSE_COLOR_ROBOT;
                        break;
                    case SkinID.Tan:
                        nosePartColor = GameConstants.NOSE_COLOR_TAN;
                        break;
                    case SkinID.Yellow:
                        nosePartColor = GameConstants.NOSE_COLOR_YELLOW;
                        break;                    
                }
                for (int j = 0; j < colorPixels.Length; j++) {
                    // Pixels with alpha below 0.1 (a value of 25 or less out of 255) are left as
                    // they are, so transparent edges are not tinted.
                    if (colorPixels[j].a / 255f < 0.1) continue;

                    // Each channel, alpha included, is multiplied by the tint, so a channel of 255
                    // with a tint of 0.5 drops to about half.
                    Color newCol = new Color32(colorPixels[j].r, colorPixels[j].g, colorPixels[j].b, colorPixels[j].a);
                    newCol = newCol * nosePartColor;
                    colorPixels[j] = newCol;                    
                }
            }            

            iTexture.SetPixels32((int)iCoords.x, (int)iCoords.y, texture.width, texture.height, colorPixels);     
            iTexture.Apply();   
            Resources.UnloadAsset(texture);    
        }
    }

    /// <summary>
    /// The cache file is named after the boss ID and size, for example "JoeOffice_LWFSheet_Small"
    /// in TextureCache. On a cache hit, loadTextureTo, if given, is filled from the PNG and
    /// returned. On a miss, the sheet is built and saved, and loadTextureTo only receives a copy of
    /// its pixels while the new texture is returned.
    /// </summary>
    public Texture LoadLWFSheet(BossID iBoss, BossSizeLWF iSize = BossSizeLWF.Normal, Texture2D loadTextureTo = null) {

		string cachePath = Application.persistentDataPath + "/TextureCache/";
        string filePath = iBoss + "_LWFSheet";
        if (iSize == BossSizeLWF.Small) {
            filePath += "_Small";
        } else if (iSize == BossSizeLWF.Tiny) {
            filePath += "_Tiny";
        }

        Texture2D t = loadTextureTo;

		if(useCaching && File.Exists(cachePath + filePath)) {
			byte[] bytes = File.ReadAllBytes(cachePath + filePath);
			
            // The starting size follows iSize, though LoadImage resizes the texture to the PNG's
            // own dimensions.
            if (t == null) {
                if (iSize == BossSizeLWF.Small) {
                    t = new Texture2D(512, 512, TextureFormat.RGBA32, false);
                }
                else if (iSize == BossSizeLWF.Tiny) {
                    t = new Texture2D(256, 256, TextureFormat.RGBA32, false);
                }
                else {
                    t = new Texture2D(1024, 1024, TextureFormat.RGBA32, false);
                }
            
                t.LoadImage(bytes);
                t.filterMode = FilterMode.Bilinear;
                t.anisoLevel = 1;
                t.Apply();
            }
            else {
                t.LoadImage(bytes);                
            }
		}
		else {
            t = SaveLWFSheet(iBoss, false, iSize) as Texture2D;
            if(loadTextureTo != null) {
                // SetPixels32 without a size needs loadTextureTo to already match the built
                // sheet's dimensions.
                Color32[] pixels = t.GetPixels32();
                loadTextureTo.SetPixels32(pixels);
                loadTextureTo.Apply();
            }
		}

        return t;
    }

    /// <summary>
    /// The sheet is always rebuilt. It is written to disk only when iOverWrite is true or no file
    /// exists yet. FileMode.Create truncates an existing file, and CreateDirectory does nothing if
    /// the folder is already there.
    /// </summary>
    public Texture SaveLWFSheet(BossID iBoss, bool iOverWrite = false, BossSizeLWF iSize = BossSizeLWF.Normal) {
        string cachePath = Application.persistentDataPath + "/TextureCache/";
        string filePath = iBoss + "_LWFSheet";
        
        if (iSize == BossSizeLWF.Small) {
            filePath += "_Small";
        }
        else if (iSize == BossSizeLWF.Tiny) {
            filePath += "_Tiny";
        }

        Texture2D texture = CreateLWFSheet(iBoss, iSize) as Texture2D;

        if(useCaching) { 
	
	        if (iOverWrite || !File.Exists(cachePath + filePath)) {
		        FileStream file;
		        BinaryWriter writer;
		       
		        Directory.CreateDirectory(cachePath);
		    	file = File.Open(cachePath + filePath, FileMode.Create);
		    	writer = new BinaryWriter(file);
		    
		    	byte[] bytes = texture.EncodeToPNG();
		    	writer.Write(bytes);	
		    	
		    	file.Close();
			}
	    }
				
		return texture;        
    }

    /// <summary>
    /// Same caching flow as LoadLWFSheet, keyed by custom slot, for example
    /// "Custom_3_LWFSheet_Tiny".
    /// </summary>
    public Texture LoadCustomLWFSheet(int iMap, BossSizeLWF iSize = BossSizeLWF.Normal, Texture2D loadTextureTo = null) {

		string cachePath = Application.persistentDataPath + "/TextureCache/";
        string filePath = "Custom_" + iMap + "_LWFSheet";
        if (iSize == BossSizeLWF.Small) {
            filePath += "_Small";
        } else if (iSize == BossSizeLWF.Tiny) {
            filePath += "_Tiny";
        }

        Texture2D t = loadTextureTo;

		if(useCaching && File.Exists(cachePath + filePath)) {
			byte[] bytes = File.ReadAllBytes(cachePath + filePath);

            if (t == null) {
                if (iSize == BossSizeLWF.Small) {
                    t = new Texture2D(512, 512, TextureFormat.RGBA32, false);
                }
                else if (iSize == BossSizeLWF.Tiny) {
                    t = new Texture2D(256, 256, TextureFormat.RGBA32, false);
                }
                else {
                    t = new Texture2D(1024, 1024, TextureFormat.RGBA32, false);
                }
            
                t.LoadImage(bytes);
                t.filterMode = FilterMode.Bilinear;
                t.anisoLevel = 1;
                t.Apply();
            }
            else {
                t.LoadImage(bytes);                
            }
		}
		else {
            t = SaveCustomLWFSheet(iMap, false, iSize) as Texture2D;
            if(loadTextureTo != null) {
                Color32[] pixels = t.GetPixels32();
                loadTextureTo.SetPixels32(pixels);
                loadTextureTo.Apply();
            }
		}
        
        return t;
    }

    /// <summary>
    /// Same write rules as SaveLWFSheet, using the custom slot's file name.
    /// </summary>
    public Texture SaveCustomLWFSheet(int iMap, bool iOverWrite = false, BossSizeLWF iSize = BossSizeLWF.Normal) {
        string cachePath = Application.persistentDataPath + "/TextureCache/";
        string filePath = "Custom_" + iMap + "_LWFSheet";
        
        if (iSize == BossSizeLWF.Small) {
            filePath += "_Small";
        }
        else if (iSize == BossSizeLWF.Tiny) {
            filePath += "_Tiny";
        }

        Texture2D texture = CreateCustomLWFSheet(iMap, iSize) as Texture2D;
        if(useCaching) {
	        if (iOverWrite || !File.Exists(cachePath + filePath)) {
		        FileStream file;
		        BinaryWriter writer;
		       
		        Directory.CreateDirectory(cachePath);
		    	file = File.Open(cachePath + filePath, FileMode.Create);
		    	writer = new BinaryWriter(file);
		    
		    	byte[] bytes = texture.EncodeToPNG();
		    	writer.Write(bytes);	
		    	
		    	file.Close();
			}
	    }
				
		return texture;         
    }

    public Texture CreateLWFSheet(BossID iBoss, BossSizeLWF iSize = BossSizeLWF.Normal) {
        BossInfo info = BossModel.instance.GetBossInfo(iBoss);
        return CreateSheet(info, iSize);
    }

    public Texture CreateCustomLWFSheet(int iMap, BossSizeLWF iSize = BossSizeLWF.Normal) {
        // Custom slots are 1-based here and 0-based in BossModel, so iMap 1 reads custom boss 0.
        BossInfo info = BossModel.instance.GetCustomBoss(iMap - 1);
        return CreateSheet(info, iSize);
    }

    /// <summary>
    /// Sizes are 1024, 512 or 256 square for Normal, Small and Tiny. The texture is first filled
    /// with default Color32 values, which are transparent black. Null info returns that blank
    /// texture before any Apply.
    /// </summary>
    public Texture CreateSheet(BossInfo iInfo, BossSizeLWF iSize = BossSizeLWF.Normal) {
        Texture2D texture;        
        if (iSize == BossSizeLWF.Small) {
            texture = new Texture2D(512, 512, TextureFormat.RGBA32, false);
        }
        else if (iSize == BossSizeLWF.Tiny) {
            texture = new Texture2D(256, 256, TextureFormat.RGBA32, false);
        }
        else {
            texture = new Texture2D(1024, 1024, TextureFormat.RGBA32, false);
        }
        texture.filterMode = FilterMode.Bilinear;
        texture.anisoLevel = 1;

        int pixelCount = texture.width * texture.height;
        Color32[] colors = new Color32[pixelCount];
        texture.SetPixels32(colors);
               
        if (iInfo == null) {
            return texture;
        }

        string folderPath = string.Empty;
        
        // Parts are layered in this order with overwrite copies, so a later part replaces an
        // earlier one where their rectangles overlap. Nose and blemish come last, after skin.
        folderPath = "Boss/BossSprites/Beard/" + iInfo.beardID.ToString();
        ApplyTexture(folderPath, BossCustomizationCategory.Beard, texture, iSize);
        
        folderPath = "Boss/BossSprites/Clothes/" + iInfo.clothingID.ToString();
        ApplyTexture(folderPath, BossCustomizationCategory.Clothes, texture, iSize);

        folderPath = "Boss/BossSprites/Eye/" + iInfo.eyeID.ToString();
        ApplyTexture(folderPath, BossCustomizationCategory.Eye, texture, iSize);
        
        folderPath = "Boss/BossSprites/Glasses/" + iInfo.glassesID.ToString();
        ApplyTexture(folderPath, BossCustomizationCategory.Glasses, texture, iSize);

        folderPath = "Boss/BossSprites/Hair/" + iInfo.hairID.ToString();
        ApplyTexture(folderPath, BossCustomizationCategory.Hair, texture, iSize);

        folderPath = "Boss/BossSprites/Hat/" + iInfo.hatID.ToString();
        ApplyTexture(folderPath, BossCustomizationCategory.Hat, texture, iSize);

        folderPath = "Boss/BossSprites/Mouth/" + iInfo.mouthID.ToString();
        ApplyTexture(folderPath, BossCustomizationCategory.Mouth, texture, iSize);

        folderPath = "Boss/BossSprites/Shoe/" + iInfo.shoeID.ToString();
        ApplyTexture(folderPath, BossCustomizationCategory.Shoe, texture, iSize);

        folderPath = "Boss/BossSprites/Skin/" + iInfo.skinID.ToString();
        ApplyTexture(folderPath, BossCustomizationCategory.Skin, texture, iSize);       
       
        folderPath = "Boss/BossSprites/Nose/" +  iInfo.noseID.ToString();       
        string folderPath2 = "Boss/BossSprites/FaceBlemish/" + iInfo.faceBlemishID.ToString();
        ApplyNoseTexture(folderPath, folderPath2, texture, iInfo.skinID, iSize);        
        
        return texture;
    }

    /// <summary>
    /// Signature for listeners of a boss death, identified by owner ID. It also carries the weapon
    /// and body part involved, whether the kill was dramatic, and whether the boss had a crown.
    /// </summary>
    public delegate void BossDeathDelegate(string iOwnerID, bool iIsDramaticKill, WeaponID iWeaponID, BodyPart iBodyPart, bool iHadCrown);
    /// <summary>
    /// Signature for listeners when a boss wakes up, with a flag telling a respawn apart from other
    /// wake-ups.
    /// </summary>
    public delegate void BossWokeUpDelegate(string iOwnerID, bool isRespawn);
}
