/*
 * Slides a reminder banner in after 2 seconds and out after 8 seconds. The banner shows the first
 * unfinished objective, its progress and its rewards. It appears only if the HUD is not hiding the
 * objectives button and UpdateReminder finds something to show.
 */
using UnityEngine;

public class ObjectiveReminderScript : MonoBehaviour 
{
    public tk2dTextMesh title;
    public tk2dTextMesh reward;
    public tk2dTextMesh reward1;
    public tk2dTextMesh reward2;
    public GameObject rewardIcon1;
    public GameObject rewardIcon2;

    ObjectiveModel objMod;

	public void Start () 
    {
        Invoke("MoveInReminder", 2f);
        // MoveOutReminder also cancels the move-in, so a move-in that has not yet run never
        // happens.
        Invoke("MoveOutReminder", 8f);
	}

    public void MoveInReminder()
    {
        if (!Singleton<HUD>.instance.hideObjectivesButton && UpdateReminder())
            Utils.MoveTo(gameObject, new Vector3(-1f, 1f, -0.25f), 1f);
    }

    public void MoveOutReminder()
    {
        CancelInvoke("MoveInReminder");
        Utils.MoveTo(gameObject, new Vector3(-1f, 5f, -0.25f), 1f);
    }

    public bool UpdateReminder()
    {
        // The model is fetched the first time this runs. If it is still null, no reminder is
        // shown.
        if (objMod == null) { objMod = Singleton<ObjectiveModel>.instance; }
        if (objMod == null) { return false; }
        // Once 50 or more objectives are complete, no reminder is shown.
        if (Singleton<ObjectiveModel>.instance.GetTotalComplete() >= 50) { return false; }

        //grab first availble objective
        ObjectiveInfo objInfo = null;
        // Objectives are checked in the order A, B, C. If all three are Done, no reminder is
        // shown.
        if (objMod.objectiveA.objectiveID != ObjectiveID.Done) { objInfo = objMod.objectiveA; }
        else if (objMod.objectiveB.objectiveID != ObjectiveID.Done) { objInfo = objMod.objectiveB; }
        else if (objMod.objectiveC.objectiveID != ObjectiveID.Done) { objInfo = objMod.objectiveC; }
        if (objInfo == null) { return false; }

        LocalizationModel localMod = Singleton<LocalizationModel>.instance;

        //Colorful Hearts (50/50)
        localMod.SetFont(title, false);
        title.text = localMod.GetLocalizedString(objInfo.objectiveCategory.ToString());
        
        // For example, progress 12 of 50 adds "  ( 12 / 50 )" after the localized category name.
        title.text += "  ( " + objInfo.currentProgress + " / " + objInfo.totalProgress + " )";
        Utils.SizeTextToMaxWidth(title, 7.7f);

        //Reward:
        localMod.SetFont(reward, false);
        reward.text = localMod.GetLocalizedString("REWARD");

        // Coin, diamond and heart rewards fill slot 1 first and slot 2 next, in that order. A slot
        // that gets no reward keeps its earlier sprite and text.
        bool isFirst = true;    // is the first reward we are displaying
        if (objInfo.rewardCoin != 0)
        {
            Utils.ChangeSprite(rewardIcon1, "goldIcon");
            reward1.text = objInfo.rewardCoin + "";
            isFirst = false;
        }
        if (objInfo.rewardDiamond != 0)
        {
            if (isFirst)
            {
                Utils.ChangeSprite(rewardIcon1, "diamondIcon");
                reward1.text = objInfo.rewardDiamond + "";
                isFirst = false;
            }
            else
            {
                Utils.ChangeSprite(rewardIcon2, "diamondIcon");
                reward2.text = objInfo.rewardDiamond + "";
            }
        }
        if (objInfo.rewardHeart != 0)
        {
            if (isFirst)
            {
                Utils.ChangeSprite(rewardIcon1, "heartIcon");
                reward1.text = objInfo.rewardHeart + "";
                isFirst = false;
            }
            else
            {
                Utils.ChangeSprite(rewardIcon2, "heartIcon");
                reward2.text = objInfo.rewardHeart + "";
            }
        }
        // XP always writes to slot 2. If coin and diamond are both nonzero, the XP reward replaces
        // the diamond shown in slot 2.
        if (objInfo.rewardXP != 0)// im assuming this will always be displayed second
        {
            Utils.ChangeSprite(rewardIcon2, "xpIcon");
            reward2.text = objInfo.rewardXP + "";
        }

        return true;
    }
}
