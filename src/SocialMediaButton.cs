/*
 * A store entry that, when tapped, grants 25 diamonds once per social media type and opens that
 * type's URL. The claim is kept in SocialMediaModel.socialMediaBonuses at the index of smt, where
 * 0 means unclaimed and 1 claimed. CheckCompleted greys the entry and shows the thank-you text
 * once that slot reads 1, both on Awake and right after a claim. The diamond label is refreshed
 * whenever the game's language changes.
 */
using UnityEngine;

public class SocialMediaButton : MonoBehaviour
{
	public tk2dTextMesh diamondtext;
	public UIButton button;
	public SocialMediaType smt;
	public string url;
	public UIScrollList parentScrollList;
	public tk2dSprite icon;
	public GameObject containerText;
	public tk2dTextMesh thankyouText;

	private void Awake()
	{
		button.AddInputDelegate(PurchaseButtonPressed);
		CheckCompleted();
	}

	private void Start()
	{
		Singleton<GameController>.instance.LanguageChangedDelegate += UpdateLanguage;
		UpdateLanguage(Language.English);
	}

	/// <summary>
	/// Only a tap on an unclaimed entry does anything; the slot is set to 1 before the URL opens,
	/// so any later tap fails the check and grants nothing.
	/// </summary>
	private void PurchaseButtonPressed(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && Singleton<SocialMediaModel>.instance.socialMediaBonuses[(int)smt] == 0)
		{
			AudioController.instance.PlayUISound(SoundEnum.soundPurchase);
			Singleton<PlayerModel>.instance.AddDiamond(25);
			Singleton<SocialMediaModel>.instance.socialMediaBonuses[(int)smt] = 1;
			Application.OpenURL(url);
			CheckCompleted();
		}
	}

	private void UpdateLanguage(Language iLanuage)
	{
		LocalizationModel instance = Singleton<LocalizationModel>.instance;
		instance.SetFont(diamondtext);
		diamondtext.text = instance.GetLocalizedString("FREE") + " " + instance.GetLocalizedString("DIAMONDS");
	}

	private void Destroy()
	{
		Singleton<GameController>.instance.LanguageChangedDelegate -= UpdateLanguage;
	}

	/// <summary>
	/// Unsubscribes from the language event only while the GameController singleton still exists.
	/// </summary>
	private void OnDestroy()
	{
		if (Singleton<GameController>.instance != null)
		{
			Destroy();
		}
	}

	private void CheckCompleted()
	{
		// Fades the button, icon and thank-you text to half alpha and hides the reward text; an
		// unclaimed entry is left as the scene built it.
		if (Singleton<SocialMediaModel>.instance.socialMediaBonuses[(int)smt] == 1)
		{
			Color color = new Color(1f, 1f, 1f, 0.5f);
			GetComponent<tk2dSprite>().color = color;
			icon.color = color;
			thankyouText.gameObject.SetActive(true);
			thankyouText.color = color;
			containerText.SetActive(false);
		}
	}
}
