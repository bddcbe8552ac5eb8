/*
 * Previews boss customization on a set of animated body-part sprites. Start caches the boss
 * controller and hides every part. InitBossLWF puts each part in a stopped animation clip and sets
 * isInit. UpdateBossLWF applies a chosen category and value to the head renderer. The current
 * skin, nose and face blemish IDs are kept here because a nose change and a skin change each need
 * the other values.
 */
using UnityEngine;

public class CustomizationPanel : MonoBehaviour 
{
	public BossLWFSprite face;
	public BossLWFSprite headSkin;
	public BossLWFSprite bodySkin;
	public BossLWFSprite leftArmSkin;
	public BossLWFSprite leftLegSkin;
	public BossLWFSprite rightArmSkin;
	public BossLWFSprite rightLegSkin;
	public BossLWFSprite bodyClothes;
	public BossLWFSprite leftArmClothes;
	public BossLWFSprite leftLegClothes;
	public BossLWFSprite rightArmClothes;
	public BossLWFSprite rightLegClothes;
	
	private BossController bc;
	/// <summary>
	/// Starts as White until UpdateCurrentID or a skin selection changes it.
	/// </summary>
	private SkinID currentSkin = SkinID.White;
	private NoseID currentNose;
	private FaceBlemishID currentFB;

	
	public bool isInit = false;

	
	// Use this for initialization
	void Start () 
	{
		// Needs BossController to exist when Start runs. Every customization switch later goes
		// through this reference.
		bc = Singleton<BossController>.instance;
		ShowBossLWF(false);
	}
	
	public void UpdateCurrentID()
	{
		// Copies the local boss's saved skin, nose and face blemish IDs into the fields used for
		// previews.
		BossInfo currentBossInfo = Singleton<BossController>.instance.GetLocalBoss().currentBossInfo;
		currentSkin = currentBossInfo.skinID;
		currentNose = currentBossInfo.noseID;
		currentFB = currentBossInfo.faceBlemishID;
	}
	
	public void UpdateBossLWF(BossCustomizationCategory iCategory, int iCustomization)
	{
	// For a nose choice, the saved IDs are loaded first, then nose and face blemish are replaced
	// by the chosen entry's values. The nose is then switched with the saved skin.
	if (iCategory == BossCustomizationCategory.Nose)
	{
		BossCustomizationInfo cusInfo = Singleton<BossCustomizationModel>.instance.GetCustomizationInfo(BossCustomizationCategory.Nose, iCustomization);
		UpdateCurrentID();
		currentNose = (NoseID)iCustomization;
		currentFB = cusInfo.faceBlemishID;
		bc.SwitchNoseCustomization(headSkin.GetComponentInChildren<MeshRenderer>(), iCustomization, (int)currentFB, currentSkin);
	}
	else
	{
		// All other categories are switched directly on the head renderer.
		bc.SwitchCustomization(headSkin.GetComponentInChildren<MeshRenderer>(), iCategory, iCustomization);
		if (iCategory == BossCustomizationCategory.Skin)
		{
			currentSkin = (SkinID)iCustomization;
			// After a skin change the nose is applied again with the new skin, using the nose and
			// blemish IDs held in the fields.
			bc.SwitchNoseCustomization(headSkin.GetComponentInChildren<MeshRenderer>(), (int)currentNose, (int)currentFB, currentSkin);
		}
	}
}
	
	public void InitBossLWF()
	{
		// Each part gets its own clip with the Stop clip type. face gets no clip here, though
		// ShowBossLWF toggles it.
		headSkin.PlayAnimation(BossAnimations.Head, LWFAnimationClipType.Stop, 0);
		bodySkin.PlayAnimation(BossAnimations.BodySkin, LWFAnimationClipType.Stop, 0);
		leftArmSkin.PlayAnimation(BossAnimations.ArmLeftSkin, LWFAnimationClipType.Stop, 0);
		leftLegSkin.PlayAnimation(BossAnimations.LegLeftSkin, LWFAnimationClipType.Stop, 0);
		rightArmSkin.PlayAnimation(BossAnimations.ArmRightSkin, LWFAnimationClipType.Stop, 0);
		rightLegSkin.PlayAnimation(BossAnimations.LegRightSkin, LWFAnimationClipType.Stop, 0);
		bodyClothes.PlayAnimation(BossAnimations.BodyClothes, LWFAnimationClipType.Stop, 0);
		leftArmClothes.PlayAnimation(BossAnimations.ArmLeftClothes, LWFAnimationClipType.Stop, 0);
		leftLegClothes.PlayAnimation(BossAnimations.LegLeftClothes, LWFAnimationClipType.Stop, 0);
		rightArmClothes.PlayAnimation(BossAnimations.ArmRightClothes, LWFAnimationClipType.Stop, 0);
		rightLegClothes.PlayAnimation(BossAnimations.LegRightClothes, LWFAnimationClipType.Stop, 0);
		isInit = true;
	}
	
	/// <summary>
	/// Turns all twelve part objects on or off together, face included.
	/// </summary>
	public void ShowBossLWF(bool iShow)
	{
		face.gameObject.SetActive(iShow);
		headSkin.gameObject.SetActive(iShow);
		bodySkin.gameObject.SetActive(iShow);
		leftArmSkin.gameObject.SetActive(iShow);
		leftLegSkin.gameObject.SetActive(iShow);
		rightArmSkin.gameObject.SetActive(iShow);
		rightLegSkin.gameObject.SetActive(iShow);
		bodyClothes.gameObject.SetActive(iShow);
		leftArmClothes.gameObject.SetActive(iShow);
		leftLegClothes.gameObject.SetActive(iShow);
		rightArmClothes.gameObject.SetActive(iShow);
		rightLegClothes.gameObject.SetActive(iShow);
	}
	
}
