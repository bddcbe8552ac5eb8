/*
 * A reusable dialog panel that wires optional yes, no and close buttons to handlers, which play a
 * click sound, may destroy the panel and then call caller-supplied delegates with the panel
 * itself. Start subscribes to each assigned button and to the game-wide language-change event, and
 * OnDestroy removes that language subscription. Two flags set how closable the panel is.
 * pressButtonDestroyPanel governs yes, no and Escape; bigCloseButtonNeedToDestroyPanel governs the
 * big close button and Escape. Title and description go through localization lookup, while button
 * captions are shown as given.
 */
using UnityEngine;

public class AlertPanelScript : PanelScript
{
    public delegate void YesButtonDelegate(PanelScript iPanelScript);
    public delegate void NoButtonDelegate(PanelScript iPanelScript);
    public delegate void CloseButtonDelegate(PanelScript iPanelScript);

    public tk2dUIItem yesButton;
    public tk2dUIItem noButton;
    public tk2dUIItem smallCloseButton;
    public tk2dUIItem bigCloseButton;

    public tk2dTextMesh title;  
    public tk2dTextMesh description;
    public tk2dTextMesh yesButtonText;
    public tk2dTextMesh noButtonText;
    public tk2dSlicedSprite bgSprite;

    public YesButtonDelegate yesButtonDelegate;
    public NoButtonDelegate noButtonDelegate;
    public CloseButtonDelegate closeButtonDelegate;

    public bool playClickSound = true;
    /// <summary>
    /// When false, yes and no only run their delegates and leave the panel alive; Escape is also
    /// disabled.
    /// </summary>
    public bool pressButtonDestroyPanel = true;
    /// <summary>
    /// When false, the big close button only runs closeButtonDelegate; Escape is also disabled.
    /// </summary>
    public bool bigCloseButtonNeedToDestroyPanel = true;
    private float PANEL_TEXT_BORDER_SIZE = 0.5f;
	/// <summary>
	/// Z given to every object repositioned by SetGOToNewLocation, whatever its previous depth.
	/// </summary>
	private float defaultButtonZ = -0.02f;

    /// <summary>
    /// Buttons left unassigned are skipped, so a panel may offer any subset of them.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        if (yesButton != null)
        {
            yesButton.OnClick += YesButtonHandler;
        }

        if (noButton != null)
        {
            noButton.OnClick += NoButtonHandler;
        }

        if (smallCloseButton != null)
        {
            smallCloseButton.OnClick += SmallCloseButtonHandler;
        }

        if (bigCloseButton != null)
        {
            bigCloseButton.OnClick += BigCloseButtonHandler;
        }

        Singleton<GameController>.instance.LanguageChangedDelegate += UpdateLanguage;
        // Applies the current language at once instead of waiting for the next change event.
        UpdateLanguage(Singleton<LocalizationModel>.instance.currentLanguage);
    }

    protected virtual void Update()
    {
        // Escape closes the panel only while both flags are true, so MakePanelNotClosable blocks
        // it.
        if (bigCloseButtonNeedToDestroyPanel && pressButtonDestroyPanel && Input.GetKeyDown(KeyCode.Escape))
        {            
            if (playClickSound)
            {
                AudioController.instance.PlaySound(SoundEnum.Click, null, 1.0f);
            }	
            Destroy();
        }
    }

    protected override void OnDestroy()
    {
        // Unsubscribing here keeps the long-lived GameController from calling UpdateLanguage on a
        // destroyed panel.
        Singleton<GameController>.instance.LanguageChangedDelegate -= UpdateLanguage;

        base.OnDestroy();
    }

    /////////////////////////////////////////////////////////////////////////
    // Public Functions
    /////////////////////////////////////////////////////////////////////////
    public virtual void SetYesButtonText(string iString)
    {
        if (yesButtonText != null)
        {
            // The font is set before the text is assigned; the string is shown as passed, without
            // localization lookup.
            Singleton<LocalizationModel>.instance.SetFont(yesButtonText, false);
            yesButtonText.text = iString;
        }
    }

    public virtual void SetNoButtonText(string iString)
    {
        if (noButtonText != null)
        {
            Singleton<LocalizationModel>.instance.SetFont(noButtonText, false);
            noButtonText.text = iString;
        }
    }

    public virtual void ShowSmallCloseButton(bool iShow)
    {
        if (smallCloseButton != null)
        {
            smallCloseButton.gameObject.SetActive(iShow);
        }
    }

    /// <summary>
    /// The small close button is hidden, but the big close button still fires closeButtonDelegate
    /// without closing.
    /// </summary>
    public virtual void MakePanelNotClosable()
    {
        ShowSmallCloseButton(false);
        bigCloseButtonNeedToDestroyPanel = false;
        pressButtonDestroyPanel = false;
    }

    /// <summary>
    /// Scales x and y by the ratio of new to old background size, so the old sizes must be nonzero.
    /// Example: x = 2, old width 4, new width 6 gives x = 2 * 6 / 4 = 3.
    /// </summary>
    protected virtual void SetGOToNewLocation(GameObject iGO, Vector2 iOldBackgroundSizeInPixels, Vector2 iNewBackgroundSizeInPixels)
    {
        if (iGO != null)            
        {
			Transform trns = iGO.transform; 
			trns.localPosition = new Vector3 (trns.localPosition.x * iNewBackgroundSizeInPixels.x / iOldBackgroundSizeInPixels.x,
				trns.localPosition.y * iNewBackgroundSizeInPixels.y / iOldBackgroundSizeInPixels.y,
				defaultButtonZ);
        }
    }

    /// <summary>
    /// Switches to world-unit width and leaves a border margin; a background width of 6 gives
    /// maxWidth 5.5.
    /// </summary>
    protected virtual void SetTextMaxWidth(SpriteText iText, Vector2 iNewBackgroundSize)
    {
        iText.maxWidthInPixels = false;
        iText.maxWidth = iNewBackgroundSize.x - PANEL_TEXT_BORDER_SIZE;
    }

    public virtual void SetTitle(string iString)
    {
        if (title == null)
        {
            Debug.LogError(name + "title is null! Go drag it in!");
        }
        else
        { 
            Singleton<LocalizationModel>.instance.SetFont(title, false);
            // iString is treated as a localization key, not display text.
            title.text = Singleton<LocalizationModel>.instance.GetLocalizedString(iString);
        }
    }

    public virtual void SetDescription(string iDescription, bool iNeedToAutoExpand = true)
    {
        if (description == null)
        {
            Debug.LogError(name + "description is null! Go drag it in!");
        }
        else
        {
            Singleton<LocalizationModel>.instance.SetFont(description, false);
            description.text = Singleton<LocalizationModel>.instance.GetLocalizedString(iDescription);            

            if (iNeedToAutoExpand)
            {
            }
        }
    }

    /// <summary>
    /// Moves the yes button to x = 0 in its parent so it sits alone at the horizontal origin; both
    /// buttons must be assigned.
    /// </summary>
    public virtual void HideNoButton ()
    {
        noButton.gameObject.SetActive (false);
		Vector3 p = yesButton.transform.localPosition;
		p.x = 0f;
		yesButton.transform.localPosition = p;
    }

	public virtual void SetTitleAlignCenter()
	{
		// Anchoring at the upper center and zeroing x centers the text on the parent's origin
		// while keeping its vertical position.
		title.anchor = TextAnchor.UpperCenter;			
		Vector3 p = title.transform.localPosition;
		p.x = 0f;
		title.transform.localPosition = p;
	}

	public virtual void SetDescriptionAlignCenter()
	{
		description.anchor = TextAnchor.UpperCenter;			
		Vector3 p = description.transform.localPosition;
		p.x = 0f;
		description.transform.localPosition = p;
	}

    /////////////////////////////////////////////////////////////////////////
    // PROTECTED Functions
    /////////////////////////////////////////////////////////////////////////

    protected virtual void YesButtonHandler()
    {
        if (playClickSound)
        {
			AudioController.instance.PlayUISound(SoundEnum.soundButtonClick, 1.0f);
        }
		// Destruction is requested before the delegate runs, so the delegate still receives this
		// panel as its argument.
		if (pressButtonDestroyPanel)
			HideAndDestroyPanel ();
        if (yesButtonDelegate != null)
        {
            yesButtonDelegate(this);
        }
    }

    protected virtual void NoButtonHandler()
    {
        if (playClickSound)
        {
			AudioController.instance.PlayUISound(SoundEnum.soundButtonClick, 1.0f);
        }
		if (pressButtonDestroyPanel)
			HideAndDestroyPanel ();
        if (noButtonDelegate != null)
        {
            noButtonDelegate(this);
        }
    }
        
    protected virtual void SmallCloseButtonHandler()
    {
        if (playClickSound)
        {
            AudioController.instance.PlaySound(SoundEnum.soundButtonClick, null, 1.0f);
        }
        // Unlike the other buttons, this one always closes, ignoring both flags.
        HideAndDestroyPanel();
        if (closeButtonDelegate != null)
        {
			closeButtonDelegate(this);
        }
    }

    protected virtual void BigCloseButtonHandler()
    {
        // The sound plays only when the click actually closes the panel; the delegate below runs
        // either way.
        if (playClickSound && bigCloseButtonNeedToDestroyPanel)
        {
            AudioController.instance.PlaySound(SoundEnum.soundButtonClick, null, 1.0f);
        }
        if (bigCloseButtonNeedToDestroyPanel)
        {
            HideAndDestroyPanel();
        }
        if (closeButtonDelegate != null)
        {
			closeButtonDelegate(this);
        }
    }

    protected virtual void HideAndDestroyPanel()
    {
        Destroy();
    }

    /// <summary>
    /// Does nothing here; subclasses override it to refresh text when the game language changes.
    /// </summary>
    protected virtual void UpdateLanguage(Language language)
    {
    }
}
