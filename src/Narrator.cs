using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class Narrator: MonoBehaviour
{
    public HUD hud;
    public tk2dBaseSprite bubbleSprite;
	public tk2dUIItem bubbleButton;
	public tk2dTextMesh bubbleText;
	public GameObject bubbleGO;
	public tk2dSpriteAnimator bossHeadAnimation;

	public GameObject tutorialBlockerPrefab;
	public GameObject tutorialArrowPrefab;

	public float fadeInTime = 0.2f;
	public float fadeOutTime = 0.4f;

	private float normalZ;
	private float inFrontZ;
	private float highlightZ = -30f;

	private float bottomY = -4.2f;
	public float normalY = 3.91f;
	public float narratorX = -0.218f;

	// keep track of who's talking and for how long
	private NarratorMessageID currentMessage;
	private float messageStayTimer;
	public float maxTimeMessageStay = 5f;

	// keep track of any closing behaviors
	private bool closeImmunity;
	private float hideThisHelperTime;
	private float hideThisHelperTimer;
	private bool doHideThis;

	// maintain a prioritized queue of all messages to be shown
	private List<NarratorMessageID> narratorMessages = new List<NarratorMessageID>();
	private Queue<string> textMessages = new Queue<string>();

	// NarratorMessageID's that will cause the Narrator's speech bubble to appear at the bottom of the screen
	private readonly NarratorMessageID[] mesagesThatAppearBottomScreen =
		new []
		{
			NarratorMessageID.IntroSequence3,
			NarratorMessageID.IntroRevive,
			NarratorMessageID.NewStageSequence1,
			NarratorMessageID.NewStageSequence2,
			NarratorMessageID.BirdGameIntro,
			NarratorMessageID.AssembleWeapon0
		};

	private bool isShowingIcon = true;
	private bool isShowingBubble = true;
	private Vector3 bubblePosition = Vector3.zero;

	// have Narrator refer back to various things to draw player's attention
	private GameObject highlightedObject;
	private GameObject tutorialBlocker;
	private GameObject tutorialArrow;
	private GameObject tapToStartGO;
	private GameObject introLWFGO;
	private Vector3 highlightedObjectOriginalPos = GameConstants.POS_OFF_SCREEN;

	private bool runningTutorial = false;
	private bool introMenuOpened = true;
	private bool introWeaponBought = true;
	private bool introMapButtonPressed = true;
	private bool objectiveButtonPressed = true;
	private bool introAccountButtonPressed = true;
	private bool publicButtonPressed = true;


	private bool birdGameSoftTutorialPrimed = false;
	private tk2dUIToggleButtonGroup menuTabsBirdGameTut;

	private bool resetButtonSoftTutorialPrimed = false;
	private tk2dUIToggleButtonGroup menuTabsResetButtonTut;


	// reference global
	private void Start()
	{
		//HUD Reference assignment
		if (hud == null)
		{
            GameObject hudGO = GameObject.Find("HUD");
			if (hudGO != null)
				hud = hudGO.GetComponent<HUD>();
		}

		// START POSITIONING
		inFrontZ = GameConstants.NARRATOR_Z;
		normalZ = inFrontZ;
		// The tablet layout uses a lower bottom position, a lower normal position and a centred x.
		if (GameModel.IsIPad())
		{
			bottomY = -5.6f;
            normalY = 3.4f;
            narratorX = 0;
			normalZ = inFrontZ;
		}

		//Set initial position
		Vector3 pos = transform.position;
		// Starts at z = -31, in front of the highlight depth of -30.
		pos.z = -31f;
		transform.position = pos;

		//set button delegates
		bubbleButton.OnClick += speechBubbleButtonDelegate;

		// prepare for the first "showing" of the baddies
		bubblePosition = bubbleGO.transform.localPosition;
		HideThis(0f);

		//Adding delegates to hud's button
		if (hud != null)
		{
			hud.menuButton.OnClick += hudMenuOpenedDelegate;
		}

		// add delegate for intro sequence
		if (Singleton<NarratorModel>.instance.GetNarratorMessageInfo(NarratorMessageID.IntroRevive).canShow())
		{
			Singleton<BossController>.instance.bossDeathDelegate += BossKilledHandler;
		}

		//for showing first level up and level up
		Singleton<GameController>.instance.XPUpdatedDelegate += PlayerXPUpdatedHandler;

		//for showing prompt to open fav menu
		Singleton<GameController>.instance.WeaponChangedDelegate += WeaponSelectedDelegate;
		Singleton<GameController>.instance.WeaponLevelChangedDelegate += WeaponLevelChangedDelegate;


		//Soft Tutorials - Bird Game, Reset
		if (!Singleton<NarratorModel>.instance.HasUsedResetButton()
			&& (int)Singleton<PlayerModel>.instance.level >= GameConstants.LEVEL_TO_VERIFY_RESET_BUTTON_USED)
		{
			PrimeResetButtonSoftTutorial();
		}
		if (!Singleton<NarratorModel>.instance.HasPlayerPlayedBirdgame()
			&& (int)Singleton<PlayerModel>.instance.level >= GameConstants.LEVEL_TO_VERIFY_BIRD_GAME_PLAYED)
		{
			Debug.Log("try and prime bird game from start");
			PrimeBirdGameSoftTutorial();
		}


		// Empties the queue and hides the bubble so nothing shows before the first message is
		// played.
		clearAllMessages();
	}

	void Update()
	{
		if (isShowingBubble)
		{
			messageStayTimer += Time.deltaTime;
			// Runs every frame while the bubble is up. Under closeImmunity the call below is
			// ignored, so the message stays until the tutorial releases it.
			if (messageStayTimer >= maxTimeMessageStay)
			{
				// need to remove message now
				speechBubbleButtonDelegate();
			}
		}

		if (doHideThis)
		{
			hideThisHelperTimer += Time.deltaTime;
			if (hideThisHelperTimer > hideThisHelperTime)
			{
				isShowingBubble = false;
				isShowingIcon = false;

				// move narrator offscreen
				bubbleGO.transform.localPosition = GameConstants.POS_OFF_SCREEN;
				if (GameModel.isTestMode) Debug.Log("Narrator moved offscreen");

				doHideThis = false;
			}
		}
	}

	private void speechBubbleButtonDelegate()
	{
		// While immune, taps, the stay timeout in Update and RemoveMessage on the current message
		// all do nothing. Tutorials lower the flag just before removing their own message.
		if (closeImmunity) return;

		// List.Remove drops only the first matching entry.
		narratorMessages.Remove(currentMessage);
		messageStayTimer = 0;
		if (currentMessage != NarratorMessageID.NoMessage)
		{
			// Closing a message, whether by tap, timeout or RemoveMessage, is what counts it as
			// seen. canShow() can depend on that count.
			Singleton<NarratorModel>.instance.GetNarratorMessageInfo(currentMessage).increaseTimesSeen();
		}

		// If more messages are queued, the next one is shown. Otherwise the bubble is hidden.
		if (narratorMessages.Count > 0)
		{
			setTextToNextMessage();
		}
		else
		{
			HideThis(fadeOutTime);
		}
	}

	private void hudMenuOpenedDelegate()
	{
		if (currentMessage != NarratorMessageID.NoMessage)
		{
			NarratorMessageInfo info = Singleton<NarratorModel>.instance.GetNarratorMessageInfo(currentMessage);
			if (info != null)
			{
				if (info.narratorMessageType == NarratorMessageType.Hint)
				{
					speechBubbleButtonDelegate();
				}
			}
		}

		introMenuOpened = true;
	}

	private void ChangedLanguageHandler(Language iLanguage)
	{
		SetFont();
	}

	private void BossKilledHandler(string iOwnerID, bool iIsDramaticKill, WeaponID iWeaponID, BodyPart iBodyPart, bool iHadCrown)
	{
		CheckAndDoReviveTutorial();
	}

	private void PlayerXPUpdatedHandler(int level, int xp, int levelUpXP, bool hasLevelUp)
	{
		if (hasLevelUp && level == 2)
		{
			ShowFirstLevelUpUI();
		}
		if (hasLevelUp && level == GameConstants.LEVEL_UNLOCK_OBJECTIVES)
		{
			DoObjectiveButtonTutorial();
		}
		if (hasLevelUp && level == GameConstants.LEVEL_UNLOCK_MAP)
		{
			StartStageTutorial();
		}
		if (hasLevelUp && level == GameConstants.LEVEL_UNLOCK_WORKSHOP)
		{
			bool canShow = true;
			// The workshop tutorial is skipped if any assembly weapon is already unlocked,
			// upgraded or being built.
			foreach (WeaponID id in Enum.GetValues(typeof(WeaponID)))
			{
				WeaponInfo info = Singleton<WeaponModel>.instance.GetWeaponInfo(id);
				if (info == null)
				{
					continue;
				}
				if (info.RequireAssembly)
				{
					if (info.WeaponLevel == WeaponLevel.Unlocked || info.WeaponLevel == WeaponLevel.Upgraded || Singleton<WeaponModel>.instance.IsWeaponAssembling(id))
					{
						// one of the assembly weapons has been assembled earlier or already building, and the player
						  // has just reached level to unlock the workshop for the first time
						  // no need to go through the assembly weapon tutorial
						if (GameModel.isTestMode)
						{
							Debug.Log("Dont need assemble weapon tutorial");
						}

						canShow = false;
						break;
					}
				}
			}

			if (canShow)
			{
				StartWeaponAssemblyTutorial();
			}
		}

		//Soft Tutorials - Bird Game, Reset
		if (hasLevelUp
			&& level == GameConstants.LEVEL_TO_VERIFY_RESET_BUTTON_USED
			&& !Singleton<NarratorModel>.instance.HasUsedResetButton())
		{
			PrimeResetButtonSoftTutorial();
		}
		if (hasLevelUp
			&& level == GameConstants.LEVEL_TO_VERIFY_BIRD_GAME_PLAYED
			&& !Singleton<NarratorModel>.instance.HasPlayerPlayedBirdgame())
		{
			Debug.Log("bird game primed from xp delegate");
			PrimeBirdGameSoftTutorial();
		}

		//Check primary tutorial
		if (level >= GameConstants.LEVEL_TO_VERIFY_ACCOUNT
			&& !runningTutorial)
		{
			// didn't do create account tutorial yet
			if (!Singleton<PlayerModel>.instance.shownAccountCreationPrompt)
			{
				StartCreateAccountTutorial();
			}
			// already did createa ccount, need to do multiplayer
			else if (Singleton<SecurityModel>.instance.IsSyncedToServer()
				&& AccountModel.AccountExists() // IsSyncedToServer() is a check to see if account has ever been made, AccountExists() is weird logic in AccountModel.cs
				&& !Singleton<NarratorModel>.instance.HasDoneMultiplayerTutorial())
			{
				StartMultiplayerTutorial();
			}
		}
	}

	private void WeaponSelectedDelegate(WeaponID weaponID)
	{
		WeaponInfo w = Singleton<WeaponModel>.instance.GetWeaponInfo(weaponID);
		if (w != null && (w.RequireAssembly) && Singleton<NarratorModel>.instance.CanPlayWeaponAssembleHype(weaponID))
		{
			PlayWeaponCollectedMessage(weaponID);
		}

		WeaponSelected(weaponID);
	}

	private void WeaponLevelChangedDelegate(WeaponID weaponID, WeaponLevel weaponLevel)
	{
		if (weaponLevel != WeaponLevel.Locked &&
			Singleton<WeaponModel>.instance.numUnlockedWeapon >= GameConstants.NUMBER_OF_WEAPONS_TO_VERIFY_FAV_MENU_USED &&
			!Singleton<NarratorModel>.instance.HasOpenedFavMenu())
		{
			DoFavMenuTutorial();
		}
	}


	private void SetFont()
	{

	}

	public void PlayWeaponCollectedMessage(WeaponID weaponID)
	{
		NarratorMessageID messageID = NarratorMessageID.NotificationWeaponCollected;
		// The integer Range excludes its maximum, so 0, 1 and 2 each have a one-in-three chance.
		int rand = UnityEngine.Random.Range(0, 3);
		if (rand == 1)
		{
			messageID = NarratorMessageID.NotificationWeaponCollected1;
		}
		else if (rand == 2)
		{
			messageID = NarratorMessageID.NotificationWeaponCollected2;
		}

		NarratorMessageInfo messageInfo = Singleton<NarratorModel>.instance.GetNarratorMessageInfo(messageID);
		if (messageInfo == null)
		{
			Debug.LogWarning("Null info : " + messageID);
			return;
		}
		if (messageAlreadyInQueue(messageID))
		{
			Debug.Log("Message: " + messageID + " already queueing");
			return;
		}

		if (messageInfo.canShow())
		{
			if (messageInfo.GetMessage() == null)
			{
				Debug.LogWarning("Null message: " + messageID);
				return;
			}
			if (messageInfo.GetMessage() == string.Empty || messageInfo.GetMessage().Trim() == string.Empty)
			{
				Debug.LogWarning("Empty message: " + messageID);
				return;
			}

			// The weapon's name is appended to the localized text, and the result goes out as a
			// custom TextMessage.
			string message = messageInfo.GetMessage() + Singleton<WeaponModel>.instance.GetWeaponInfo(weaponID).GetWeaponName();
			PlayMessage(message);
			// The hype is marked as seen only when the message was actually queued.
			Singleton<NarratorModel>.instance.AssembleWeaponHypeSeen(weaponID);
		}
		else
		{
			Debug.Log("Player has already seen: " + messageID);
		}
	}

	public void PlayMessage(NarratorMessageID messageID)
	{
		if (messageID == NarratorMessageID.NoMessage) return;

		NarratorMessageInfo messageInfo = Singleton<NarratorModel>.instance.GetNarratorMessageInfo(messageID);
		if (messageInfo == null)
		{
			Debug.LogWarning("Null info : " + messageID);
			return;
		}
		// The same ID is never queued twice. NoMessage entries are ignored by this check.
		if (messageAlreadyInQueue(messageID))
		{
			// Shouldn't happen anymore unless backend messages shows twice
			if (GameModel.isTestMode)
			{
				Debug.Log("Message: " + messageID + " already queueing");
			}
			return;
		}

		if (messageInfo.canShow())
		{
			if (messageInfo.GetMessage() == null)
			{
				Debug.LogError("Null message: " + messageID);
				return;
			}
			if (messageInfo.GetMessage() == string.Empty || messageInfo.GetMessage().Trim() == string.Empty)
			{
				Debug.LogError("Empty message: " + messageID);
				return;
			}

			AddMessageToQueue(messageID);
		}
	}

	public void PlayMessage(string text)
	{
		textMessages.Enqueue(text);
		AddMessageToQueue(NarratorMessageID.TextMessage);
	}

	public void RemoveMessage(NarratorMessageID messageID)
	{
		if (currentMessage == messageID)
		{
			speechBubbleButtonDelegate();
		}
		else
		{
			int toRemoveIndex = -1;
			foreach (NarratorMessageID c in narratorMessages)
			{
				if (c == messageID)
				{
					// IndexOf returns the first match, which is the same entry found by the loop.
					toRemoveIndex = narratorMessages.IndexOf(c);
					break;
				}
			}
			if (toRemoveIndex >= 0)
			{
				narratorMessages.RemoveAt(toRemoveIndex);
			}
		}
	}

	private bool messageAlreadyInQueue(NarratorMessageID messageId)
	{
		foreach (NarratorMessageID current in narratorMessages)
		{
			if (current == NarratorMessageID.NoMessage)
			{
				continue;
			}
			if (current == messageId)
			{
				return true;
			}
		}

		return false;
	}

	private void AddMessageToQueue(NarratorMessageID messageID)
	{
		// Captured before the add. If the bubble is hidden, the new message is shown at once even
		// when stale entries are still listed; otherwise it waits its turn behind the message on
		// screen.
		bool noMessagesInQueue = narratorMessages.Count <= 0 || !isShowingBubble;
		// The list is FIFO. Entry 0 is always the message being displayed, and
		// setTextToNextMessage reads only index 0.
		narratorMessages.Add(messageID);
		showSpeechBubble();
		if (noMessagesInQueue)
		{
			setTextToNextMessage();
		}
	}

	private void setTextToNextMessage()
	{
		messageStayTimer = 0f;

		if (narratorMessages.Count <= 0)
		{
			Debug.LogError("Problem with narrator message queue");
			return;
		}

		if (narratorMessages[0] != NarratorMessageID.NoMessage)
		{
			NarratorMessageInfo nextMessageInfo = Singleton<NarratorModel>.instance.GetNarratorMessageInfo(narratorMessages[0]);
			if (nextMessageInfo != null)
			{

				if (nextMessageInfo.narratorMessageID == NarratorMessageID.NotificationWeaponCollected ||
					nextMessageInfo.narratorMessageID == NarratorMessageID.NotificationWeaponCollected1 ||
					nextMessageInfo.narratorMessageID == NarratorMessageID.NotificationWeaponCollected2)
				{
					// Notification messages start their timer halfway, so they stay half as long.
					// With the default of 5 seconds they close after 2.5 seconds.
					messageStayTimer = maxTimeMessageStay / 2;
				}

				// WeaponSelect messages move the narrator to the front depth. All others use the
				// normal depth.
				if (nextMessageInfo.narratorMessageType == NarratorMessageType.WeaponSelect)
				{
					Vector3 posInFront = transform.position;
					posInFront.z = inFrontZ;
					transform.position = posInFront;
				}
				else
				{
					Vector3 posInBack = transform.position;
					posInBack.z = normalZ;
					transform.position = posInBack;
				}

				// need to position narrator lower
				if (doesMessageAppearAtBottomOfScreen(nextMessageInfo.narratorMessageID))
				{
					Vector3 newPos = transform.localPosition;
					newPos.y = bottomY;
					newPos.x = narratorX;
					transform.localPosition = newPos;
				}
				else
				{
					Vector3 newPos = transform.localPosition;
					if (newPos.y != normalY)
					{
						Vector3 newPos2 = transform.localPosition;
						newPos2.y = normalY;
						newPos2.x = narratorX;
						transform.localPosition = newPos2;
					}
				}
			}
		}

		// set New message
		currentMessage = narratorMessages[0];
		// The message is looked up for every ID, TextMessage included. The TextMessage text is
		// then swapped for the next queued custom string.
		string message = Singleton<NarratorModel>.instance.GetNarratorMessageInfo(narratorMessages[0]).GetMessage();

		// edge case for custom text message
		if (narratorMessages[0] == NarratorMessageID.TextMessage)
		{
			// make sure it's appropriately hooked up to an actual text message
			if (textMessages.Count > 0)
			{
				// Custom strings are dequeued in the same order as their TextMessage entries were
				// added. Both queues must stay in step, one string per TextMessage entry.
				message = textMessages.Dequeue();
			}
			else
			{
				// default to nothing
				message = string.Empty;
			}
		}

		StopCoroutine("SetTextsEnum");
		StartCoroutine("SetTextsEnum", message);
	}

	IEnumerator SetTextsEnum(string iString)
	{
		if (iString != null && iString != string.Empty)
		{
			Singleton<LocalizationModel>.instance.SetFont(bubbleText, false);
			bubbleText.text = string.Empty;

			// Every message is prefixed with this colour code, so text with no markup still
			// renders in the narrator's colour.
			string defaultColor = "^C5d3923ff";
			iString = defaultColor + iString;
			// The typewriter starts after the prefix. That way a partial colour code is never
			// shown as visible characters.
			int currentIndex = defaultColor.Length;
			bool doneDisplaying = false;

			// do talk animation
			if (bossHeadAnimation != null)
			{
				bossHeadAnimation.Play("Talk");
			}

			while (!doneDisplaying)
			{
				// Every frame shows one more character. The text mesh must be committed for the
				// change to render.
				bubbleText.text = iString.Substring(0, currentIndex);
				bubbleText.Commit();

				// check to see if we're done (includes case for empty string)
				if (currentIndex == iString.Length)
				{
					doneDisplaying = true;
				}

				// check for in-place color change
				if (!doneDisplaying && iString.ToCharArray()[currentIndex] == '[')
				{
					int colorChangeStartIndex = currentIndex;
					bool foundColorChangeEnding = false;
					// The scan stops at the last character, so it never reads past the end. If no
					// ']' follows, the index is restored and the '[' is typed as a normal
					// character.
					while (currentIndex < iString.Length - 1)
					{
						currentIndex++;
						if (iString.ToCharArray()[currentIndex] == ']')
						{
							foundColorChangeEnding = true;
							break;
						}
					}
					// make sure closing bracket is there
					if (!foundColorChangeEnding)
					{
						currentIndex = colorChangeStartIndex;
					}
					else
					{
						string colorMarker = iString.Substring(colorChangeStartIndex, currentIndex - colorChangeStartIndex + 1);
						// Substring(2, length - 3) drops the '[', the character after it and the
						// ']'. For example, "[#ff8800]" gives "ff8800", which becomes "^Cff8800ff"
						// with full alpha.
						string colorValue = colorMarker.Substring(2, colorMarker.Length - 3);
						string newColorHex = "^C" + (colorValue + "FF").ToLower();
						// Replace swaps every copy of the same marker in the string, not only the
						// one just found.
						iString = iString.Replace(colorMarker, newColorHex);
					}
				}

				currentIndex++;
				// About 0.015 seconds per character, so a 100-character message takes roughly 1.5
				// seconds to type out.
				yield return new WaitForSeconds(0.015f);
			}

			if (bossHeadAnimation != null)
			{
				// The head keeps its talk animation for half a second after the last character
				// before going silent.
				yield return new WaitForSeconds(0.5f);
				bossHeadAnimation.Play("Silence");
			}
		}
	}

	private bool doesMessageAppearAtBottomOfScreen(NarratorMessageID messageID)
	{
		foreach (NarratorMessageID currentMessageID in mesagesThatAppearBottomScreen)
		{
			if (currentMessageID == messageID)
			{
				return true;
			}
		}

		return false; // not found
	}

	void showIcon()
	{
		if (isShowingIcon) return;
		isShowingIcon = true;
	}

	private IEnumerator showIconHelper(float time)
	{
		yield return new WaitForSeconds(time);
		isShowingIcon = true;
	}

	void showSpeechBubble()
	{
		if (isShowingBubble) return;
		if (!isShowingIcon) showIcon();

		bubbleGO.transform.localPosition = bubblePosition;
		isShowingBubble = true;
		bubbleSprite.color = Color.white;
	}

	private IEnumerator showBubbleHelper(float time)
	{
		yield return new WaitForSeconds(time);
		isShowingBubble = true;
	}

	void HideThis(float time)
	{
		bubbleGO.transform.localPosition = GameConstants.POS_OFF_SCREEN;

		isShowingBubble = false;
		isShowingIcon = false;
	}

	#region Tutorials

	private void HighlightObject(GameObject objectToHighlight)
	{
		HighlightObject(objectToHighlight, true, true);
	}

	private void HighlightObject(GameObject objectToHighlight, bool blockBackground, bool useArrow)
	{
		HighlightObject(objectToHighlight, blockBackground, useArrow, false, Vector3.zero);
	}

	private void HighlightObject(GameObject objectToHighlight, bool blockBackground, bool useArrow, bool dontChangeZ, Vector3 additionalArrowOffset)
	{
		if (objectToHighlight == null)
		{
			Debug.LogWarning("tryign to highlight null object");
			return;
		}

		// make sure we reset the position of previously highlighted object
		if (highlightedObject != null)
		{
			// The previous object is moved back before its stored position is overwritten.
			// Otherwise it would stay at the highlight depth.
			highlightedObject.transform.localPosition = highlightedObjectOriginalPos;
		}

		// set new highlighted object
		highlightedObject = objectToHighlight;
		// The local position is stored before the world z changes, and UnhighlightAll restores it.
		highlightedObjectOriginalPos = highlightedObject.transform.localPosition;

		Vector3 posInFront = highlightedObject.transform.position;

		if (!dontChangeZ)
		{
			// z = -30 places the object in front of the blocker, which sits at -28.5.
			posInFront.z = highlightZ;
		}

		highlightedObject.transform.position = posInFront;

		// do blocking logic
		if (blockBackground)
		{
			if (tutorialBlocker == null &&
				tutorialBlockerPrefab != null)
			{
				// On phones the blocker is at z = -30 + 1.5 = -28.5, 3.25 units up. It sits behind
				// the highlighted object and in front of the rest of the screen.
				Vector3 tutorialBlockerPos = (Vector3.forward * (highlightZ + 1.5f)) + (Vector3.up * 3.25f);
				if (GameModel.IsIPad())
				{
					tutorialBlockerPos = (Vector3.forward * (highlightZ + 1.4f)) + (Vector3.up * 3.1f);
				}

				// Only one blocker exists at a time. A second highlight call reuses it.
				tutorialBlocker = (GameObject)Instantiate(tutorialBlockerPrefab, tutorialBlockerPos, Quaternion.identity);

				GameObject map = GameObject.Find("MapSelector(Clone)");
				if (map != null)
				{
					map.GetComponent<MapSelectorScript>().MoveMapSelectorDown(true);
				}
			}
		}
		else
		{
			if (tutorialBlocker != null)
			{
				Destroy(tutorialBlocker);
			}
		}

		// do arrow logic
		if (useArrow)
		{
			StartCoroutine(UseArrowSoon(additionalArrowOffset));
		}
		else
		{
			if (tutorialArrow != null)
			{
				Destroy(tutorialArrow);
			}
		}
	}

	private IEnumerator UseArrowSoon(Vector3 additionalArrowOffset)
	{
		// A starting value the object is not expected to occupy, so the arrow is placed on the
		// first frame.
		Vector3 posLastFrame = (-999) * Vector3.one;
		float checkTime = 0.5f;
		float checkTimer = checkTime;

		// The arrow follows the object while it moves, such as during a scroll. It stops tracking
		// once the object has held still for 0.5 seconds or the highlight is cleared.
		while (highlightedObject != null
			&& checkTimer > 0
			)
		{
			if (highlightedObject.transform.position == posLastFrame)
			{
				checkTimer -= Time.deltaTime;
			}
			else
			{
				UseArrowNow(additionalArrowOffset);
				posLastFrame = highlightedObject.transform.position;
				checkTimer = checkTime;
			}

			yield return null;
		}
	}

	private void UseArrowNow(Vector3 additionalArrowOffset)
	{
		if (highlightedObject != null)
		{
			float arrowDrop = 0.07f;
			float arrowLeft = 0.05f;
			Quaternion arrowRotation = Quaternion.LookRotation(highlightedObject.transform.position + (-additionalArrowOffset), highlightedObject.transform.position);
			// Keeps only the z and w parts so the arrow turns in the screen plane.
			arrowRotation.x = 0f;
			arrowRotation.y = 0f;
			Vector3 finalArrowPos = highlightedObject.transform.position + arrowRotation * ((Vector3.down * arrowDrop) + (Vector3.left * arrowLeft)) + additionalArrowOffset;
			// -30.1 draws the arrow just in front of the highlighted object.
			finalArrowPos.z = highlightZ - 0.1f;

			if (tutorialArrow == null &&
				tutorialArrowPrefab != null)
			{
				tutorialArrow = (GameObject)Instantiate(tutorialArrowPrefab, finalArrowPos, arrowRotation);
			}
			else
			{
				tutorialArrow.transform.position = finalArrowPos;
				tutorialArrow.transform.rotation = arrowRotation;
			}
		}
	}

	private void UnhighlightAll()
	{
		if (highlightedObject != null)
		{
			highlightedObject.transform.localPosition = highlightedObjectOriginalPos;
			highlightedObject = null;
		}

		Destroy(tutorialBlocker);
		Destroy(tutorialArrow);
	}

	private void clearAllMessages()
	{
		narratorMessages.Clear();
		// Called with an empty list, the delegate hides the bubble and also counts the current
		// message as seen. Under closeImmunity the hide is skipped.
		speechBubbleButtonDelegate();
	}

	//  INTRO SEQUENCE -- should only be called after the end of lw intro cinematic
	public void StartIntroTutorial()
	{
		GameObject f1c = GameObject.Find("Feature1Coworkers");
		f1c.GetComponent<Stage1CoworkerFeature>().ToggleAllowThrowing(false);

		bool isTablet = GameModel.IsIPad();
		Vector3 introAnimationPos = new Vector3(0f, -3.2f, -10f);
		if (isTablet)
		{
			introAnimationPos = new Vector3(0f, -3.9f, -10f);
		}

		this.introLWFGO = UnityEngine.Object.Instantiate(Resources.Load("LWFSprites/IntroLWF/IntroAnimation"), introAnimationPos, Quaternion.identity) as GameObject;
		this.tapToStartGO = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/NarratorTapToStartPrefab"), 25f * Vector3.back, Quaternion.identity) as GameObject;
		this.tapToStartGO.GetComponent<TouchableObject>().touchEventDelegate += this.StartIntroAnimations;
		tk2dTextMesh mesh = this.tapToStartGO.GetComponentInChildren<tk2dTextMesh>();
		if (mesh != null)
		{
			Singleton<LocalizationModel>.instance.SetFont(mesh, false);
			mesh.text = Singleton<LocalizationModel>.instance.GetLocalizedString("TAP_TO_START");
		}
	}

	public void StartIntroAnimations(int touchIndex, TouchType touchType, Vector3 pos)
	{
		if (touchType == TouchType.Ended)
		{
			UnityEngine.Object.Destroy(this.tapToStartGO);
            IntroLWFHelper helper = this.introLWFGO.GetComponent<IntroLWFHelper>();
            helper.StartAnimations();
		}
	}

	public void IntroTutorialAnimationCallback2(IntroLWFHelper helper)
	{
		Singleton<BossController>.instance.SpawnLastBoss();
        Singleton<BossController>.instance.GetLocalBoss().StopCoroutine("SayRandomBossTextStartUpSoon");
        Singleton<BossController>.instance.GetLocalBoss().ToggleAllowBossSpeech(false);

        if (helper != null)
        {
            helper.StartScene3();
        }

		StartCoroutine(IntroTutorialHelper());
	}

	protected IEnumerator IntroTutorialHelper()
	{
		runningTutorial = true;
		yield return new WaitForSeconds(1.75f);

		// have boss laugh at player
		BossScript bs = Singleton<BossController>.instance.GetLocalBoss();
		bs.ToggleAllowBossSpeech(true);
		bs.PlayExpressionWithText(Singleton<BossModel>.instance.GetRandomBossText(BossTextID.Intro), BossExpression.Laugh, 3f, BossSound.LongLaugh, true);
		bs.ToggleAllowBossSpeech(false);
		yield return new WaitForSeconds(1.5f);

		closeImmunity = true;
		Debug.Log("Play intro 1");
		PlayMessage(NarratorMessageID.IntroSequence1);
        hud.SetMenuButtonHidden(false, 0.5f);
		introMenuOpened = false;
		float waitTime = 5;
		float waitTimer = 0;
		while (waitTimer < waitTime && !introMenuOpened)
		{
			waitTimer += Time.deltaTime;
			yield return null;
		}

		if (waitTimer >= waitTime)
		{
			// if menu wasn't opened in time, remove msg and bring it back up
			closeImmunity = false;
			// Immunity is lowered briefly because RemoveMessage on the current message goes
			// through the tap handler, which ignores immunity.
			RemoveMessage(NarratorMessageID.IntroSequence1);
			closeImmunity = true;

			Debug.Log("Play intro 2, highlight menu button");
			PlayMessage(NarratorMessageID.IntroSequence2);
			HighlightObject(hud.menuButton.gameObject, false, true, false, 0.5f * Vector3.down);

			while (!introMenuOpened)
			{
				yield return null;
			}

			closeImmunity = false;
			RemoveMessage(NarratorMessageID.IntroSequence2);
		}
		else
		{
			closeImmunity = false;
			RemoveMessage(NarratorMessageID.IntroSequence1);
		}

		UnhighlightAll();
		closeImmunity = true;

		Debug.Log("Play intro 3, highlight weapon button");
		// now show the actual weapons button;
		PlayMessage(NarratorMessageID.IntroSequence3);
        hud.SetCurrentGoldHidden(false, 0.5f);
        hud.SetCurrentDiamondHidden2(false, 0.5f);
        hud.SetOptionsButtonHidden(false, 0.5f);
        

		WeaponID firstWeaponID = WeaponID.Pencil;
		WeaponCategory firstWeaponCategory = Singleton<WeaponModel>.instance.GetWeaponInfo(firstWeaponID).weaponCategory;

		// give player enough to buy the actual weapon, and then show him how to buy the weapon
		// show them how to buy by pointing to the item
		Singleton<PlayerModel>.instance.AddGold(Singleton<WeaponModel>.instance.GetWeaponInfo(firstWeaponID).unlockCost);
		Singleton<NarratorModel>.instance.MarkIntroSequenceCompleted();

		// open tab and targetted item
		WeaponPanel weaponPanel = hud.weaponsPanel.GetComponent<WeaponPanel>();
		weaponPanel.weaponCategoriesGroup.SelectedIndex = (int)firstWeaponCategory;

		// hook up press events for buy button
		WeaponPanelItem[] categoryItems = weaponPanel.weaponScrollLists[(int)firstWeaponCategory].gameObject.transform.GetComponentsInChildren<WeaponPanelItem>();
		WeaponPanelItem selectableItem = null;
		foreach (WeaponPanelItem item in categoryItems)
		{
			if (item.weapon == firstWeaponID)
			{
				selectableItem = item;
				break;
			}
		}

		// scroll the list to the weapon that will be bought
		if (selectableItem.transform.position.y < 100)
		{
			weaponPanel.weaponScrollLists[(int)firstWeaponCategory].ScrollToItem(selectableItem.transform.parent.GetComponent<UIListItemContainer>(), 0);
		}

		// turn off scrolling
		weaponPanel.weaponScrollLists[(int)firstWeaponCategory].touchScroll = false;
		HighlightObject(selectableItem.gameObject, true, true, false, 0.5f * Vector3.down);

		// blink
		selectableItem.weaponIcon.color = Color.white;
		introWeaponBought = false;
		selectableItem.selectButton.AddInputDelegate(IntroSequenceSelectedButtonClicked);

		while (!introWeaponBought)
		{
			yield return null;
		}

		selectableItem.selectButton.RemoveInputDelegate(IntroSequenceSelectedButtonClicked);
		UnhighlightAll();

		// turn back on scrolling
		weaponPanel.weaponScrollLists[(int)firstWeaponCategory].touchScroll = true;

		Singleton<WeaponController>.instance.SelectWeapon(firstWeaponID);

		// go to weapon select menu
		{
			hud.CloseMainMenu(false);
		}

		// Phase 4 - Tutorial on playing
		closeImmunity = false;
		RemoveMessage(NarratorMessageID.IntroSequence3);
		closeImmunity = true;

		Debug.Log("Play intro 4, how to use weapon");
		PlayMessage(NarratorMessageID.IntroSequence4);
		// The "how to use" message stays for 3 seconds, and the close-immune hold ends just before
		// message 5.
		yield return new WaitForSeconds(3);

		closeImmunity = false;
		Debug.Log("Play intro 5, buy other weapons");
		PlayMessage(NarratorMessageID.IntroSequence5);

		// tell analytics that tutorial is over
		Singleton<AnalyticsModel>.instance.LogTutorialStart();
		runningTutorial = false;
	}

	private void IntroSequenceSelectedButtonClicked(ref POINTER_INFO ptr)
	{
		// Only a completed tap counts. Press and drag events on the button are ignored.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			introWeaponBought = true;
		}
	}

	private void IntroSequenceOtherButtonClicked()
	{
		introWeaponBought = true;
	}

	// REVIVE
	private void ShowFirstLevelUpUI()
	{
	    hud.SetPlayerInfoButtonHidden(false, 0.5f);
		if (!GameModel.IsIPad())
		{
			StartCoroutine(FirstLevelUpUIIphoneHelper());
		}
	}

	//iPhone specific
	private IEnumerator FirstLevelUpUIIphoneHelper()
	{
		GameObject levelUpPanel = GameObject.Find("LevelUpPanel(Clone)");
		while (levelUpPanel != null)
		{
			yield return null;
		}

		// add extra time for weapon unlock animation
		yield return new WaitForSeconds(1f);

		if (!hud.IsMainMenuOpen())
		{
			hud.MovePlayerInfoButtonOut();
            hud.MoveMultiplayerButtonOut();
		}
	}

	// check that all prerequsites are met, if so call helper
	public void CheckAndDoReviveTutorial()
	{
		if (!Singleton<NarratorModel>.instance.GetNarratorMessageInfo(NarratorMessageID.IntroRevive).canShow())
		{
			return;
		}

		StartCoroutine(IntroReviveHelper());
	}

	private IEnumerator IntroReviveHelper()
	{
		// Phase 1
		runningTutorial = true;
		hud.SetHeartButtonHidden(false, 0.1f);

		PlayMessage(NarratorMessageID.IntroRevive);

		// incase an older message is still playing
		closeImmunity = false;
		// Closes older messages one after another within this frame until IntroRevive reaches the
		// front. This depends on PlayMessage having queued IntroRevive.
		while (currentMessage != NarratorMessageID.IntroRevive)
		{
			speechBubbleButtonDelegate();
		}
		// Immunity comes back only once IntroRevive is current, so the revive prompt cannot be
		// tapped away.
		closeImmunity = true;

		yield return new WaitForSeconds(0.2f);

		// highlight revive button
		GameObject reviveButton = GameObject.Find("HeartButton");
		HighlightObject(reviveButton, false, true, true, 0.35f * Vector3.down);

		// hold off message being removed until boss revived
		while (Singleton<BossController>.instance.GetLocalBoss().bossDead)
		{
			yield return new WaitForSeconds(0.5f);
		}
		UnhighlightAll();

		// Phase 2
		closeImmunity = false;
		RemoveMessage(NarratorMessageID.IntroRevive);

		Singleton<AnalyticsModel>.instance.LogTutorialFinished("ReviveTutorial");
		runningTutorial = false;
	}

	// STAGE TUTORIAL
	private void StartStageTutorial()
	{
		hud.SetMapButtonHidden(false);
		StartCoroutine(StageTutorialHelper());
	}

	private void MapButtonClicked()
	{
		introMapButtonPressed = true;
	}

	private IEnumerator StageTutorialHelper()
	{
		// phase 1, click open menu
		runningTutorial = true;
		yield return null;

		GameObject levelUpPanel = GameObject.Find("LevelUpPanel(Clone)");
		while (levelUpPanel != null)
		{
			// wait until they've closed the level up panel to do the new stage tutorial
			yield return null;
		}

		clearAllMessages();
		closeImmunity = true;
		introMenuOpened = false;
		Debug.Log("Play stage sequence 1");
		PlayMessage(NarratorMessageID.NewStageSequence1);
		HighlightObject(hud.menuButton.gameObject, false, true, false, 0.5f * Vector3.down);
		while (!introMenuOpened)
		{
			yield return null;
		}
		DroppedItem.CollectAllItemsNow();

		// phase 2, close open menu
		closeImmunity = false;
		RemoveMessage(NarratorMessageID.NewStageSequence1);
		UnhighlightAll();
		closeImmunity = true;
		PlayMessage(NarratorMessageID.NewStageSequence2);

		// give time for mid-stage obj item to be collected
		// can't collect if HUD is in no collect mode
		yield return new WaitForSeconds(0.3f);

		// highlight the map button
		HighlightObject(hud.mapButton.gameObject, true, true, false, 0.5f * Vector3.down);
		introMapButtonPressed = false;
		hud.mapButton.OnClick += MapButtonClicked;
		while (!introMapButtonPressed)
		{
			yield return null;
		}
		hud.mapButton.OnClick -= MapButtonClicked;

		// phase 3, clicked map button now tell them about boss, close prev message
		closeImmunity = false;
		RemoveMessage(NarratorMessageID.NewStageSequence2);
		UnhighlightAll();

		while (Singleton<GameController>.instance.currentGameState != GameState.Map)
		{
			yield return null;
		}

		MapScript stage1Map = GameObject.Find("Map1(Clone)").GetComponent<MapScript>();
		MapBossPositionScript nextMapBoss = stage1Map.mapBuilding2.bossPositions[0];

		// phase 4, point to the first boss on the map
		closeImmunity = true;
		PlayMessage(NarratorMessageID.NewStageSequence3);
		// The arrow points 1.25 units above and slightly right of the first boss icon.
		HighlightObject(nextMapBoss.gameObject, true, true, false, 1.25f * Vector3.up + 0.05f * Vector3.right);

		while (Singleton<GameController>.instance.currentGameState == GameState.Map)
		{
			yield return null;
		}

		// phase 4.5, clicked on first boss on map, remove initial messages and start item msg
		//       have HUD highlight mult button
		closeImmunity = false;
		// The next message is queued before the current one is removed, so the bubble moves
		// straight to it instead of hiding first.
		PlayMessage(NarratorMessageID.NewStageSequence4);
		RemoveMessage(NarratorMessageID.NewStageSequence3);
		UnhighlightAll();

		hud.SetMultiplayerButtonHidden(false, 0.5f);
		Singleton<AnalyticsModel>.instance.LogTutorialFinished("StageTutorial");
		runningTutorial = false;
	}

	#region Weapon Assembly Tutorial
	public void StartWeaponAssemblyTutorial()
	{
		Debug.Log("start weapon assembly tutorial");
		StartCoroutine(WeaponAssemblyTutorialHelper());
	}

	private IEnumerator WeaponAssemblyTutorialHelper()
	{
		// Phase 0
		// pause one frame before starting coroutine so IAPs in new stage
		//    feature can unlock correctly, and that level up panel opens
		// -- basically need control to come back to C# module from Framework
		//    from level up panel being opened to let menu panel be initialized
		runningTutorial = true;
		yield return null;

		GameObject levelUpPanel = GameObject.Find("LevelUpPanel(Clone)");
		while (levelUpPanel != null)
		{
			// wait until they've closed the level up panel to do the new stage tutorial
			yield return null;
		}

		clearAllMessages();

		WeaponID tutorialWeapon = WeaponID.SplatoonGun;
		WeaponInfo tutorialWeaponInfo = Singleton<WeaponModel>.instance.GetWeaponInfo(tutorialWeapon);
		WeaponCategory tutorialWeaponCategory = tutorialWeaponInfo.weaponCategory;
		// Shortens this weapon's assembly so the tutorial does not wait on a real build timer.
		tutorialWeaponInfo.SetAssembleTimeFromNarrator(0.05f, this);

		// drop a part and give another one to player
		Singleton<StageController>.instance.DropGotchaBall((Vector2)Singleton<BossController>.instance.GetLocalBoss().head.transform.position,
			tutorialWeaponInfo.weaponParts[0].weaponPartID);

		// One part of the first type is dropped as a ball, so the player is given the remaining
		// count minus one. Parts two and three are given in full.
		if (tutorialWeaponInfo.weaponParts[0].weaponPartCount > 1)
		{
			Singleton<WeaponModel>.instance.UpdateWeaponPartCountByOffset(
				tutorialWeaponInfo.weaponParts[0].weaponPartID, tutorialWeaponInfo.weaponParts[0].weaponPartCount - 1);
		}
		Singleton<WeaponModel>.instance.UpdateWeaponPartCountByOffset(
			tutorialWeaponInfo.weaponParts[1].weaponPartID, tutorialWeaponInfo.weaponParts[1].weaponPartCount);
		Singleton<WeaponModel>.instance.UpdateWeaponPartCountByOffset(
			tutorialWeaponInfo.weaponParts[2].weaponPartID, tutorialWeaponInfo.weaponParts[2].weaponPartCount);
		Singleton<PlayerModel>.instance.AddGold(tutorialWeaponInfo.unlockCost);
		// Saves right after the parts and gold are granted, so the grant is stored.
		Singleton<SaveModel>.instance.Save(true);

		// Phase 1, pick up a weapon part
		closeImmunity = true;
		PlayMessage(NarratorMessageID.PartsPickUp);

		GameObject gotchaBall = GameObject.Find("GotchaballPrefab(Clone)");
		introMenuOpened = false;
		while (gotchaBall != null && !introMenuOpened)
		{
			yield return null;
		}

		if (introMenuOpened)
		{
			// open the menu without picking up items, hide weapon ball prompt, point to workshop button
			closeImmunity = false;
			RemoveMessage(NarratorMessageID.PartsPickUp);
			PlayMessage(NarratorMessageID.AssembleWeapon0);
			// If AssembleWeapon0 became current, removing it right away marks it seen without it
			// staying on screen.
			RemoveMessage(NarratorMessageID.AssembleWeapon0);
			closeImmunity = true;

			// then collect all the items as it would have happened if they had closed the menu after collecting item
			DroppedItem.CollectAllItemsNow();

			// give some time for the item to be collected
			// can't collect if HUD is in no collect mode
			yield return new WaitForSeconds(0.3f);
		}
		else
		{
			// player closed the menu without picking up weapon, hide prompt, point to menu button
			closeImmunity = false;
			RemoveMessage(NarratorMessageID.PartsPickUp);
			closeImmunity = true;
			PlayMessage(NarratorMessageID.AssembleWeapon0);
			// ask them to open the workshop
			introMenuOpened = false;
			HighlightObject(hud.menuButton.gameObject, true, true, false, 0.5f * Vector3.down);
			while (!introMenuOpened)
			{
				yield return null;
			}
			DroppedItem.CollectAllItemsNow();

			// remove stuff being shown for phase 1 and 2
			closeImmunity = false;
			RemoveMessage(NarratorMessageID.AssembleWeapon0);
			UnhighlightAll();

			// give time for mid-stage obj item to be collected
			// can't collect if HUD is in no collect mode
			yield return new WaitForSeconds(0.3f);
		}

		// Phase 2
		// make sure the weapon tab was the one that was opened
		((Singleton<HUD>.instance.weaponsTab).transform.parent.GetComponent<tk2dUIToggleButtonGroup>()).SelectedIndex = 0;

		// open tab and targetted item
		WeaponPanel weaponPanel = hud.weaponsPanel.GetComponent<WeaponPanel>();

		// Hack to populate all items
		foreach (WeaponCategory category in Enum.GetValues(typeof(WeaponCategory)))
		{
			// Skips enum values that have no scroll list.
			int whichCategory = (int)category;
			if (whichCategory < 0 || whichCategory >= weaponPanel.weaponScrollLists.Length)
			{
				continue;
			}

			// populate all weapons so we can access them
			WeaponPanelItem[] items = weaponPanel.weaponScrollLists[whichCategory].gameObject.transform.GetComponentsInChildren<WeaponPanelItem>(true);
			foreach (WeaponPanelItem item in items)
			{
				item.Initialize(item.weapon);
			}

			yield return null;
		}

		weaponPanel.weaponCategoriesGroup.SelectedIndex = (int)tutorialWeaponCategory;

		// hook up press events for active and inactive buttons
		WeaponPanelItem[] categoryItems = weaponPanel.weaponScrollLists[(int)tutorialWeaponCategory].gameObject.transform.GetComponentsInChildren<WeaponPanelItem>(true);
		WeaponPanelItem selectableItem = null;
		foreach (WeaponPanelItem item in categoryItems)
		{
			if (item.weapon == tutorialWeapon)
			{
				selectableItem = item;
				break;
			}
		}

		// scroll the list to the weapon that will be bought
		weaponPanel.weaponScrollLists[(int)tutorialWeaponCategory].ScrollToItem(selectableItem.transform.parent.GetComponent<UIListItemContainer>(), 0);
		// turn off scrolling
		weaponPanel.weaponScrollLists[(int)tutorialWeaponCategory].touchScroll = false;
		HighlightObject(selectableItem.gameObject, true, true, false, 0.5f * Vector3.down);

		// blink
		selectableItem.weaponIcon.color = Color.white;

		closeImmunity = true;
		PlayMessage(NarratorMessageID.AssembleWeapon0);

		introWeaponBought = false;
		selectableItem.selectButton.AddInputDelegate(IntroSequenceSelectedButtonClicked);

		while (!introWeaponBought)
		{
			yield return null;
		}

		UnhighlightAll();
		selectableItem.selectButton.RemoveInputDelegate(IntroSequenceSelectedButtonClicked);

		yield return new WaitForSeconds(0.25f);
		// Phase 3 -- point to workshop button
		GameObject assemblyPanelGO = GameObject.Find("AssemblyPanel(Clone)");
		AssemblyPanel panelScript = assemblyPanelGO.GetComponent<AssemblyPanel>();

		closeImmunity = false;
		RemoveMessage(NarratorMessageID.AssembleWeapon0);
		closeImmunity = true;

		PlayMessage(NarratorMessageID.AssembleWeapon1);
		HighlightObject(panelScript.assembleButton.gameObject, true, true, false, 0.5f * Vector3.up);
		introWeaponBought = false;

		panelScript.assembleButton.OnClick += this.IntroSequenceOtherButtonClicked;
		while (!introWeaponBought)
		{
			yield return null;
		}
		panelScript.assembleButton.OnClick -= this.IntroSequenceOtherButtonClicked;

		UnhighlightAll();
		yield return new WaitForSeconds(0.05f);

		// Phase 4, tell how to build, remove highlight from workshop and highlight weapon
		closeImmunity = false;
		RemoveMessage(NarratorMessageID.AssembleWeapon1);
		HighlightObject(selectableItem.gameObject, true, false, false, 0.5f * Vector3.down);
		selectableItem.weaponIcon.color = Color.white;

		closeImmunity = true;
		PlayMessage(NarratorMessageID.AssembleWeapon2);
		// Waits until assembly leaves the Locked level.
		while (tutorialWeaponInfo.WeaponLevel == WeaponLevel.Locked)
		{
			yield return null;
		}

		// Phase 5, tell how to use, remove highlight, start timer
		closeImmunity = false;
		RemoveMessage(NarratorMessageID.AssembleWeapon2);

		closeImmunity = true;
		PlayMessage(NarratorMessageID.AssembleWeapon3);

		// start a timer and highlight button
		yield return new WaitForSeconds(1f);

		HighlightObject(selectableItem.gameObject, true, true, false, 0.85f * Vector3.down);
		introWeaponBought = false;
		selectableItem.selectButton.AddInputDelegate(IntroSequenceSelectedButtonClicked);

		while (!introWeaponBought)
		{
			yield return null;
		}

		UnhighlightAll();
		selectableItem.selectButton.RemoveInputDelegate(IntroSequenceSelectedButtonClicked);

		// Phase 6, start game and turn on weapon ball buttons
		closeImmunity = false;
		RemoveMessage(NarratorMessageID.AssembleWeapon3);

		// turn on scrolling again
		weaponPanel.weaponScrollLists[(int)tutorialWeaponCategory].touchScroll = true;

		Singleton<AnalyticsModel>.instance.LogTutorialFinished("WorkshopTutorial");
		runningTutorial = false;
	}

	
	#endregion

	// intro messages that aren't tutorial related sequences

	private void WeaponSelected(WeaponID selectedWeapon)
	{
		switch (selectedWeapon)
		{
			case WeaponID.FPSSwatter:
			case WeaponID.MakeItRain:
			case WeaponID.PoopOnStick:
			case WeaponID.SelfieStick:
				PlayMessage(NarratorMessageID.IntroFPSMelee);
				break;
			case WeaponID.Dart:
			case WeaponID.Thumbtack:
			case WeaponID.Fireworks:
			case WeaponID.Coin:
			case WeaponID.PokerCard:
			case WeaponID.Needle:
			case WeaponID.Sai:
			case WeaponID.Shuriken:
			case WeaponID.WoodenBox:
			case WeaponID.Boomarang:
			case WeaponID.Arrow:
			case WeaponID.NinjaStar:
			case WeaponID.ICBM:
            case WeaponID.FlyingBird:
            case WeaponID.ExplodingKunai:
            case WeaponID.GlowingDisc:
				PlayMessage(NarratorMessageID.IntroAimWeapon);
				break;
			case WeaponID.WaterBalloon:
			case WeaponID.Dessert:
			case WeaponID.Watermelon:
			case WeaponID.Apple:
			case WeaponID.Tomato:
			case WeaponID.Egg:
			case WeaponID.Kiwi:
				PlayMessage(NarratorMessageID.IntroEggs);
				break;
			case WeaponID.Taser:
			case WeaponID.NailGun:
			case WeaponID.RecordGun:
			case WeaponID.BBGun:
			case WeaponID.MP5:
			case WeaponID.Beretta:
			case WeaponID.P90:
			case WeaponID.ACR:
			case WeaponID.SCAR:
			case WeaponID.TommyGun:
			case WeaponID.M249:
			case WeaponID.GDaddy:
			case WeaponID.SteampunkGun:
			case WeaponID.M4CQBR:
			case WeaponID.USP:
			case WeaponID.DesertEagle:
			case WeaponID.XM8:
			case WeaponID.RPG7:
			case WeaponID.BenelliM3:
			case WeaponID.AUG:
			case WeaponID.DragunovSVD:
			case WeaponID.G36:
			case WeaponID.HK417:
			case WeaponID.Luger:
			case WeaponID.M14:
			case WeaponID.ChainGun:
			case WeaponID.Spas12:
			case WeaponID.M4A1SOPMOD:
			case WeaponID.AK47:
			case WeaponID.MAC11:
			case WeaponID.FragCannon:
			case WeaponID.Minigun:
			case WeaponID.MK14Mod1:
			case WeaponID.Crossbow:
			case WeaponID.Bazooka:
			case WeaponID.FlareGun:
			case WeaponID.DiscBlaster:
			case WeaponID.TadpoleGun:
			case WeaponID.CementGun:
			case WeaponID.BitGun:
			case WeaponID.BeamGun:
			case WeaponID.DiarrheaGun:
				PlayMessage(NarratorMessageID.IntroGuns);
				break;
			case WeaponID.RCHomingPlane:
			case WeaponID.DeliveryDrone:
			case WeaponID.ArrowStorm:
			case WeaponID.CaptShield:
			case WeaponID.Thwomp:
			case WeaponID.HomingMissile:
			case WeaponID.AirStrike:
			case WeaponID.SlowMissile:
			case WeaponID.JavelinLauncher:
			case WeaponID.Blowfish:
			case WeaponID.FPSGrenadeLauncher:
			case WeaponID.FluVirus:
			case WeaponID.HomingChicken:
			case WeaponID.Banana:
			case WeaponID.MarioPlant:
			case WeaponID.Mosquito:
			case WeaponID.StickFighter:
			case WeaponID.PoopMonkey:
			case WeaponID.ExplodingWhale:
			case WeaponID.DankMemes:
			case WeaponID.ToySoldier:
			case WeaponID.AttackDrone:
			case WeaponID.Cloud:
				PlayMessage(NarratorMessageID.IntroTapToCreate);
				break;
			case WeaponID.Paintball:
			case WeaponID.SplatoonGun:
			case WeaponID.DuelShot:
			case WeaponID.WaltherP38:
			case WeaponID.AA12:
			case WeaponID.M4Carbine:
			case WeaponID.Magnum:
			case WeaponID.AK74U:
			case WeaponID.F2000Tactical:
			case WeaponID.M16A1:
			case WeaponID.Shotgun:
			case WeaponID.M1911:
			case WeaponID.Uzi:
			case WeaponID.MK46:
			case WeaponID.SniperRifle:
			case WeaponID.UFO:
				PlayMessage(NarratorMessageID.IntroFPSWeapon);
				break;
			case WeaponID.SlapWheel:
			case WeaponID.Crowbar:
			case WeaponID.Plank:
            case WeaponID.HandAxe:
            case WeaponID.BarrelHammer:
			case WeaponID.EnergySword:
            case WeaponID.Wiimote:
            case WeaponID.CloudSword:
            case WeaponID.FireballSword:
			case WeaponID.MagicWand:
				PlayMessage(NarratorMessageID.IntroMeleeWeapon);
				break;
			case WeaponID.SamuraiSword:
			case WeaponID.Chainsaw:
			case WeaponID.Drill:
            case WeaponID.BuzzSaw:
			case WeaponID.ChainsawGrenadeLauncher:
			case WeaponID.Brander:
				PlayMessage(NarratorMessageID.IntroSlashWeapon);
				break;
			case WeaponID.Grenade:
			case WeaponID.FuseBomb:
			case WeaponID.Landmine:
			case WeaponID.Caltrops:
			case WeaponID.GasGrenade:
			case WeaponID.Flashbang:
			case WeaponID.Dynamite:
			case WeaponID.ShockGrenade:
			case WeaponID.StickyBomb:
			case WeaponID.TimeBomb:
			case WeaponID.MiniBombs:
			case WeaponID.SeaUrchin:
			case WeaponID.Parasite:
			case WeaponID.BrainLeech:
			case WeaponID.Fireball:
				PlayMessage(NarratorMessageID.IntroGrenade);
				break;
			case WeaponID.Lightbulb:
				PlayMessage(NarratorMessageID.IntroPlates);
				break;
			case WeaponID.ButcherKnife:
			case WeaponID.Machete:
				PlayMessage(NarratorMessageID.IntroSilverBlade);
				break;
			case WeaponID.Dagger:
				PlayMessage(NarratorMessageID.IntroExactoKnife);
				break;
			case WeaponID.Cannon:
				PlayMessage(NarratorMessageID.IntroCannon);
				break;
		}
	}
	#endregion

	#region Finisher Tutorial
	public void DoFinisherTutorial()
	{
		if (!Singleton<NarratorModel>.instance.GetNarratorMessageInfo(NarratorMessageID.FinisherFirstTime).canShow())
		{
			return;
		}

		StartCoroutine(FinisherTutorialHelper());
	}

	private IEnumerator FinisherTutorialHelper()
	{
		runningTutorial = true;
		yield return null;

		// keep finisher alive
		Singleton<FinisherController>.instance.SetFinisherFailable(false);

		// Phase 1
		clearAllMessages();
		closeImmunity = true;
		PlayMessage(NarratorMessageID.FinisherFirstTime);
		float stayTime = 3;

		// Both conditions must hold: the first finisher action has been performed and at least 3
		// seconds have passed.
		while (!Singleton<FinisherController>.instance.hasPerformedFirstAction || stayTime > 0)
		{
			stayTime -= Time.deltaTime;
			yield return null;
		}

		// Phase 2
		closeImmunity = false;
		RemoveMessage(NarratorMessageID.FinisherFirstTime);

		Singleton<AnalyticsModel>.instance.LogTutorialFinished("FinisherTutorial");
		runningTutorial = false;
	}
	#endregion

	#region Objective Tutorials
	private void DoObjectiveButtonTutorial()
	{
		StartCoroutine(ObjectiveButtonTutorialHelper());
	}

	private void ObjectiveButtonPressedDelegate()
	{
		objectiveButtonPressed = true;
	}

	private IEnumerator ObjectiveButtonTutorialHelper()
	{
		runningTutorial = true;
		hud.SetObjectiveButtonHidden(false, 0.5f);

		yield return new WaitForSeconds(0.51f);

		clearAllMessages();
		HighlightObject(hud.objectivesButton.gameObject, false, true, true, 0.4f * Vector3.down);

		objectiveButtonPressed = false;
		hud.objectivesButton.OnClick += ObjectiveButtonPressedDelegate;
		// Also ends if the game leaves the Fighting state, so the tutorial cannot hang outside a
		// fight.
		while ((Singleton<GameController>.instance.currentGameState == GameState.InGame) && !objectiveButtonPressed)
		{
			yield return null;
		}
		hud.objectivesButton.OnClick -= ObjectiveButtonPressedDelegate;
		UnhighlightAll();

		Singleton<AnalyticsModel>.instance.LogTutorialFinished("ObjectiveTutorial");
		runningTutorial = false;
	}
	#endregion

	#region Bird Game Soft Tutorial
	private void PrimeBirdGameSoftTutorial()
	{
		// Only one soft tutorial is primed at a time. Each one, when unprimed, primes the other if
		// that one is still due.
		if (birdGameSoftTutorialPrimed || resetButtonSoftTutorialPrimed)
		{
			// bird game has already been setup or the reset button softtut is running
			return;
		}

		if (Singleton<NarratorModel>.instance.HasPlayerPlayedBirdgame())
		{
			// no need to play soft tutorial
			return;
		}

		Debug.Log("bird game soft tut primed primed");
		// otherwise tutorial can confirm that player has closed menu without clicking bird game
		menuTabsBirdGameTut = hud.mainMenu.transform.Find("Top/Tabs").GetComponent<tk2dUIToggleButtonGroup>();
		hud.menuButton.OnClick += BirdGameMenuButtonPressedHandler;

		birdGameSoftTutorialPrimed = true;
	}

	private void BirdGameMenuButtonPressedHandler()
	{
		if (Singleton<NarratorModel>.instance.HasPlayerPlayedBirdgame())
		{
			UnhighlightAll();
			return;
		}

		if (hud.IsMainMenuOpen())
		{
			// check if highlight bird game panel straight away or if they're on the right tab
			if (menuTabsBirdGameTut.SelectedIndex == 2)
			{
				HighlightBirdGameButton();
			}
			else
			{
				// have them open the store tab
				HighlightObject(menuTabsBirdGameTut.ToggleBtns[2].gameObject, false, true, true, Vector3.zero);
				StartCoroutine(TabHighlightedHelper());
			}
		}
	}

	private IEnumerator TabHighlightedHelper()
	{
		while (hud.IsMainMenuOpen() && menuTabsBirdGameTut.SelectedIndex != 2)
		{
			yield return null;

			// unlikely that player will open bird game without seeing soft tutorial, so assume they did and turn off soft tutorial
			// it is possible that player scrolled over icons and the bird game button press them into opening bird game
			if (Singleton<NarratorModel>.instance.HasPlayerPlayedBirdgame())
			{
				UnhighlightAll();
				yield break;
			}
		}
		UnhighlightAll();

		// should already be open by now
		yield return null;

		// if player hasn't touched anything for a while, still highlight at this point
		if (menuTabsBirdGameTut.SelectedIndex == 2)
		{
			HighlightBirdGameButton();
		}
	}

	private void HighlightBirdGameButton()
	{
		if (Singleton<NarratorModel>.instance.HasPlayerPlayedBirdgame())
		{
			UnhighlightAll();
			return;
		}

		// highlight the bird game button
		// rely on BirdGameButton class being autoinstantiated
		HighlightObject(hud.storePanel.GetComponent<StorePanel>().storeScollList.GetComponentInChildren<BirdGameButton>().birdGameButton.gameObject, false, true, true, Vector3.zero);

		// also have narrator explain
		PlayMessage(NarratorMessageID.BirdGameIntro);

		// hack to turn off soft tutorial if user has clicked bird game but we're in this suspended state
		StartCoroutine(BirdGamebuttonHighlightedHelper());
	}

	private IEnumerator BirdGamebuttonHighlightedHelper()
	{
		// unhighlight the bird game button
		// check periodically for close HUD or that player isn't on the right tab, or that player has played the game
		while (hud.IsMainMenuOpen() && !Singleton<NarratorModel>.instance.HasPlayerPlayedBirdgame() && menuTabsBirdGameTut.SelectedIndex == 2)
		{
			yield return null;
		}

		// no matter what, remove the narrator message at this point
		if (Singleton<NarratorModel>.instance.HasPlayerPlayedBirdgame())
		{
			RemoveMessage(NarratorMessageID.BirdGameIntro);
		}
		UnhighlightAll();

		// restart this tutorial if player hasn't played but menu is closed, or he's on another tab
		if (hud.IsMainMenuOpen()
			&& menuTabsBirdGameTut.SelectedIndex != 2
			&& !Singleton<NarratorModel>.instance.HasPlayerPlayedBirdgame())
		{
			// have them open the store tab
			HighlightObject(menuTabsBirdGameTut.ToggleBtns[2].gameObject, false, true, true, Vector3.zero);
			StartCoroutine(TabHighlightedHelper());
		}
	}

	private void UnprimeBirdGameTutorial()
	{
		hud.menuButton.OnClick -= BirdGameMenuButtonPressedHandler;
		birdGameSoftTutorialPrimed = false;

		// edge case -- go to reset button if use has not reseted and just finished/cancelled bird game soft tut
		if (!Singleton<NarratorModel>.instance.HasUsedResetButton()
			&& (int)Singleton<PlayerModel>.instance.level >= GameConstants.LEVEL_TO_VERIFY_RESET_BUTTON_USED)
		{
			PrimeResetButtonSoftTutorial();
		}

		Singleton<AnalyticsModel>.instance.LogTutorialFinished("BirdGameSoftTutorial");
	}
	#endregion

	#region Favourites Menu Tutorial
	public void DoFavMenuTutorial()
	{
		if (Singleton<NarratorModel>.instance.HasOpenedFavMenu())
		{
			return;
		}

		// show the panel and hook up tuto
		Singleton<HUD>.instance.SetFavouritesPanelHidden(false);
		StartCoroutine(FavMenuTutorialHelper());
	}

	private IEnumerator FavMenuTutorialHelper()
	{
		yield return null;

		// don't want to interupt user if he's going to the weapon store to buy something
		while (hud.IsMainMenuOpen())
		{
			yield return null;
		}

		PlayMessage(NarratorMessageID.FavMenuIntro);
		GameObject highlightObject = Singleton<HUD>.instance.favouritesPanel.transform.Find("Button").gameObject;
		HighlightObject(highlightObject, false, true, true, 0.25f * Vector3.down);

		// wait for fav button to be pressed
		while (!Singleton<NarratorModel>.instance.HasOpenedFavMenu())
		{
			yield return null;
		}
		UnhighlightAll();

		Singleton<AnalyticsModel>.instance.LogTutorialFinished("FavMenuSoftTutorial");
	}
	#endregion

	#region Reset Soft Tutorial
	private void PrimeResetButtonSoftTutorial()
	{
		if (resetButtonSoftTutorialPrimed || birdGameSoftTutorialPrimed)
		{
			// reset softtut is already running, or
			// bird game has already been setup
			return;
		}

		if (Singleton<NarratorModel>.instance.HasUsedResetButton())
		{
			// no need to play soft tutorial
			return;
		}

        Debug.Log("reset button soft tut  primed");
		menuTabsResetButtonTut = hud.mainMenu.transform.Find("Top/Tabs").GetComponent<tk2dUIToggleButtonGroup>();
		hud.menuButton.OnClick += ResetMenuButtonPressedHandler;

		resetButtonSoftTutorialPrimed = true;
	}

	private void ResetMenuButtonPressedHandler()
	{
		if (hud.IsMainMenuOpen())
		{
			StartCoroutine(ResetTutorialHelper());
		}
	}

	private IEnumerator ResetTutorialHelper()
	{
		// hack since tutorial overlapping with create acc tutorial for some reason
		runningTutorial = true;

		// can be sure that player is on wares tab, since this coroutine starts when menu is opened
		while (menuTabsResetButtonTut.SelectedIndex != 0)
		{
			yield return null;
		}

		HighlightObject(hud.resetButton.gameObject, false, true, true, 0.25f * Vector3.up + 0.01f * Vector3.left);
		PlayMessage(NarratorMessageID.ResetButtonIntro);

		while (!Singleton<NarratorModel>.instance.HasUsedResetButton() && hud.IsMainMenuOpen() && menuTabsResetButtonTut.SelectedIndex == 0)
		{
			yield return null;
		}

		UnhighlightAll();
		// no matter what, remove the narrator message at this point
		if (Singleton<NarratorModel>.instance.HasUsedResetButton())
		{
			UnprimeResetButtonTutorial();
		}
		else if (hud.IsMainMenuOpen())
		{
			// just closed the tabs without pressing the reset tab, wait some more then do soft tut again if possible
			// hack, just make sure that hud is open and message did not go away because of use, otherwise just go back to beg

			while (hud.IsMainMenuOpen() && menuTabsResetButtonTut.SelectedIndex != 0)
			{
				yield return null;
			}

			//tut may have ended or may be starting over
			if (hud.IsMainMenuOpen())
			{
				// Starts a fresh copy of this helper to run the prompt again. This copy then ends.
				StartCoroutine(ResetTutorialHelper());
			}
		}

		// hack, since tutorial overlapping with create acc tutorial for some reason
		runningTutorial = false;
	}

	private void UnprimeResetButtonTutorial()
	{
		hud.menuButton.OnClick -= ResetMenuButtonPressedHandler;
		resetButtonSoftTutorialPrimed = false;

		// edge case -- go to bird game if use has not reseted and just finished/cancelled bird game soft tut
		if (!Singleton<NarratorModel>.instance.HasPlayerPlayedBirdgame()
			&& (int)Singleton<PlayerModel>.instance.level >= GameConstants.LEVEL_TO_VERIFY_BIRD_GAME_PLAYED)
		{
			Debug.Log("bird game primed from end of reset");
			PrimeBirdGameSoftTutorial();
		}

		Singleton<AnalyticsModel>.instance.LogTutorialFinished("ResetButtonSoftTutorial");
	}
	#endregion

	#region Account Tutorial
	private void AccountButtonClicked()
	{
		introAccountButtonPressed = true;
	}

	private void StartCreateAccountTutorial()
	{
		StartCoroutine(CreateAccountHelper());
	}

	private IEnumerator CreateAccountHelper()
	{
		// phase 1, click open menu
		runningTutorial = true;
		yield return null;

		GameObject levelUpPanel = GameObject.Find("LevelUpPanel(Clone)");
		while (levelUpPanel != null)
		{
			// wait until they've closed the level up panel
			yield return null;
		}

		clearAllMessages();
		introMenuOpened = false;
		HighlightObject(hud.menuButton.gameObject, false, true, false, 0.35f * Vector3.down);
		while (!introMenuOpened)
		{
			yield return null;
		}

		// phase 2, close open menu
		UnhighlightAll();

		// give time for mid-stage obj item to be collected
		// can't collect if HUD is in no collect mode
		yield return new WaitForSeconds(0.3f);

		// highlight the multiplayer button
		HighlightObject(hud.multiplayerButton.gameObject, true, true, false, 0.35f * Vector3.down);
		introAccountButtonPressed = false;
		hud.multiplayerButton.OnClick += AccountButtonClicked;
		while (!introAccountButtonPressed)
		{
			yield return null;
		}
		hud.multiplayerButton.OnClick -= AccountButtonClicked;

		// clicked account button, remove extra highlight, close msg, and have StartGameController create acc
		UnhighlightAll();
		runningTutorial = false;
	}
	#endregion

	#region Public Match Tutorial

	private void PublicButtonClicked()
	{
		publicButtonPressed = true;
	}

	private void StartMultiplayerTutorial()
	{
		StartCoroutine(MultiplayerHelper());
	}

	private IEnumerator MultiplayerHelper()
	{
		// phase 0
		runningTutorial = true;
		yield return null;

		GameObject levelUpPanel = GameObject.Find("LevelUpPanel(Clone)");
		while (levelUpPanel != null)
		{
			// wait until they've closed the level up panel
			yield return null;
		}

		clearAllMessages();
		introMenuOpened = false;
		HighlightObject(hud.menuButton.gameObject, false, true, false, 0.35f * Vector3.down);
		while (!introMenuOpened)
		{
			yield return null;
		}

		// phase 1 close open menu
		UnhighlightAll();
		// give time for mid-stage obj item to be collected
		// can't collect if HUD is in no collect mode
		yield return new WaitForSeconds(0.3f);

		// highlight the acc button
		HighlightObject(hud.multiplayerButton.gameObject, true, true, false, 0.35f * Vector3.down);
		introAccountButtonPressed = false;
		hud.multiplayerButton.OnClick += AccountButtonClicked;
		while (!introAccountButtonPressed)
		{
			yield return null;
		}
		hud.multiplayerButton.OnClick -= AccountButtonClicked;

		// phase 2
		// clicked account button, remove extra highlight, close msg, and have StartGameController create acc
		UnhighlightAll();
		// give time for friends panel to pop
		yield return new WaitForSeconds(0.3f);

		GameObject mpLobbyGO = GameObject.Find("FriendsPanel(Clone)");
		// If the panel did not open, the tutorial ends without being marked done, so it can be
		// offered again.
		if (mpLobbyGO == null)
		{
			runningTutorial = false;
			yield break;
		}
		FriendsPanelScript mpLobbyScript = mpLobbyGO.GetComponent<FriendsPanelScript>();
		if (mpLobbyScript == null)
		{
			runningTutorial = false;
			yield break;
		}
		// -0.05 × down moves the arrow 0.05 units up.
		HighlightObject(mpLobbyScript.publicMatchButton.gameObject, true, true, false, -0.05f * Vector3.down);

		publicButtonPressed = false;
		mpLobbyScript.publicMatchButton.OnClick += PublicButtonClicked;
		while (!publicButtonPressed)
		{
			yield return null;
		}
		mpLobbyScript.publicMatchButton.OnClick -= PublicButtonClicked;

		// lcicked room button, remove extra highlight, close msg, and have FriendsPanelScript create a default room
		UnhighlightAll();
		Singleton<NarratorModel>.instance.MarkHasDoneMultiplayerTutorial();

		runningTutorial = false;
	}
	#endregion
}
