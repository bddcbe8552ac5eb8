/*
 * Runs a nine-slot prize wheel panel. Start builds the slots under the wheel transform and enters
 * the Start state, which empties the slots, places them in a circle and creates a shuffled list of
 * nine prizes. Paying with a ticket or diamonds moves to BirdPicking. Clicking a covered slot then
 * draws a prize by inverse weight, grants it, and lays the remaining prizes onto the other
 * unclaimed slots. After the prize display the player may pay a rising continue cost, which
 * removes the claimed slot, re-spreads and spins the wheel and returns to picking, until every
 * prize is gone; gameState gates the buttons and slot clicks, and Invoke or LeanTween delays drive
 * each step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BirdGame : PanelScript
{
	public tk2dUIItem closeButton;
	public GameObject prizeSlotPrefab;

	public tk2dUIItem centerButton;
	public tk2dTextMesh centerText;
	public GameObject playDiamond;
	public tk2dTextMesh diamondCostText;
	public GameObject playTicket;

	public tk2dSprite wheelGlow;
	public AudioSource spinningSound;

	public Transform wheelCenterTransform;

	public tk2dUIItem newSpinButton;
	public GameObject newSpinDiamond;
	public tk2dTextMesh newSpinDiamondText;
	public GameObject newSpinTicket;
	public tk2dTextMesh ticketText;

	public tk2dTextMesh bossDialogueText;
	public tk2dSprite prizeSprite;
	public tk2dTextMesh gotPrizeText;
	public GameObject grandPrizePS;
	public AudioClip grandPrizeSound;

	public Transform screenLeft;

	/// <summary>
	/// Count of both slots and prizes per round; slot indices in SlotButtonClicked wrap modulo this
	/// value, and the continue cost index is derived from it.
	/// </summary>
	const int NUM_PRIZES = 9;

	/// <summary>
	/// Current phase; CenterButtonClicked and SlotButtonClicked act only in the phases they check
	/// for.
	/// </summary>
	BirdGameState gameState;
	/// <summary>
	/// Prizes not yet claimed this round; each pick removes one, so Count falls from 9 to 0 and
	/// decides between continuing and a new game.
	/// </summary>
	List<BirdGamePrize> allPrizes;
	/// <summary>
	/// Fixed slot order used for wrap-around placement; claimed slots stay in the array, hidden,
	/// until ResetGame.
	/// </summary>
	BirdGameSlot[] allSlots;

	/// <summary>
	/// Price of the next center-button action: the play cost in Start, then the continue cost set
	/// in AfterPickPrize.
	/// </summary>
	int diamondCost;
	int newSpinDiamondCost;
	int tickets;
	/// <summary>
	/// Last clicked slot, read later by ShowGotPrize and hidden when the player continues.
	/// </summary>
	BirdGameSlot pickedSlot;
	Color color = Color.white;
	float radius = 3.0f;
	float arrangeSlotAnimateTime = 0.5f;
	float spinTime = 4.0f;
	float spinRounds = 8.0f;

	protected override void Awake()
	{
		base.Awake();
		closeButton.OnClick += CloseButtonHandler;

		centerButton.OnClick += CenterButtonClicked;
		newSpinButton.OnClick += NewSpinButtonClicked;

		// Added here and removed in OnDestroy so the singleton controller keeps no handler on a
		// destroyed panel.
		Singleton<GameController>.instance.GameTicketUpdatedDelegate += TicketUpdated;
	}

	protected override void OnDestroy()
	{
		AudioController.instance.ResetUISound (Singleton<GameModel>.instance.mainSoundLevel, Singleton<GameModel>.instance.bossSoundLevel);
		base.OnDestroy();
		Singleton<GameController>.instance.GameTicketUpdatedDelegate -= TicketUpdated;
	}

	protected override void Start()
	{
		base.Start();

		if (GameModel.IsIPad()) {
			transform.localPosition = new Vector3(0, -1.61f, -15);
			closeButton.transform.Translate (0, 2, 0);
		}
		else {
			// The left anchor's x is scaled by the camera aspect relative to 16:9; e.g. a 4:3
			// screen gives 1.333 / 1.778 = 0.75 of the authored x.
			Vector3 pos = screenLeft.localPosition;
			pos.x *= (Singleton<HUD>.instance.hudCamera.aspect / (16.0f/9));
			screenLeft.localPosition = pos;
		}

		// Fills the new-spin cost display before any ticket update event arrives.
		TicketUpdated((int)Singleton<PlayerModel>.instance.gameTicket);

		allSlots = new BirdGameSlot[NUM_PRIZES];
		for (int i = 0; i < NUM_PRIZES; ++i)
		{
			BirdGameSlot slot = Instantiate(prizeSlotPrefab).GetComponent<BirdGameSlot>();
			slot.transform.parent = wheelCenterTransform;
			slot.transform.localPosition = new Vector3(0, 0, -1);
			tk2dUIItem slot_item = slot.gameObject.GetComponent<tk2dUIItem>();
			slot_item.OnClickUIItem += SlotButtonClicked;
			// Slot clicks stay off until the BirdPicking state enables the covered slots.
			slot_item.enabled = false;
			allSlots[i] = slot;
		}

		SetState(BirdGameState.Start);

		bossDialogueText.text = Singleton<LocalizationModel>.instance.GetLocalizedString ("BIRDGAME_INTRO");
	}

	/// <summary>
	/// Start resets the round, BirdPicking covers and enables every unclaimed slot, and
	/// ContinuePending reveals the rest, pulses the glow and shows the new-spin button three
	/// seconds later.
	/// </summary>
	void SetState(BirdGameState birdGameState)
	{
		gameState = birdGameState;
		switch (gameState)
		{
		case BirdGameState.Start:
			ResetGame();
			centerButton.gameObject.SetActive(true);
			centerButton.enabled = true;
			centerText.text = Singleton<LocalizationModel>.instance.GetLocalizedString ("PLAY");
			ShowCenterPlayCost();
			ShowNewSpinButton(false);
			break;
		case BirdGameState.Spinning:
			centerButton.gameObject.SetActive(false);
			ShowNewSpinButton(false);
			break;
		case BirdGameState.BirdPicking:
			foreach (BirdGameSlot slot in allSlots)
			{
				if (slot.slotState != BirdGameSlotState.Claimed)
				{
					slot.SetCovered();
					slot.GetComponent<tk2dUIItem>().enabled = true;
				}
			}
			bossDialogueText.text = Singleton<LocalizationModel>.instance.GetLocalizedString ("BIRDGAME_BIRD_PICKING");
			centerButton.gameObject.SetActive(false);
			ShowNewSpinButton(false);
			break;
		case BirdGameState.ContinuePending:
			centerButton.gameObject.SetActive(true);
			playDiamond.gameObject.SetActive(true);
			playTicket.gameObject.SetActive(false);
			centerButton.enabled = true;
			centerText.text = Singleton<LocalizationModel>.instance.GetLocalizedString ("CONTINUE");
			LeanTween.value (wheelGlow.gameObject, WheelGlowUpdate, 0.6f, 1.0f, 0.4f).setLoopPingPong (5);
			RevealAllSlots();
			// Calls the parameterless overload by name; ShowNewSpinButton(bool) cancels it if the
			// state changes first.
			Invoke ("ShowNewSpinButton", 3);
			break;
		}
	}

	/// <summary>
	/// With no slot Claimed after SetAppearEmpty, ArrangeSlots places and reactivates all nine, and
	/// a fresh prize list replaces the old one.
	/// </summary>
	void ResetGame()
	{
		foreach (BirdGameSlot slot in allSlots)
		{
			slot.SetAppearEmpty();
			slot.GetComponent<tk2dUIItem>().enabled = false;
		}
		ArrangeSlots();
		SetupPrizes();
	}

	void WheelGlowUpdate(float a)
	{
		color.a = a;
		wheelGlow.color = color;
	}

	void ShowNewSpinButton()
	{
		ShowNewSpinButton (true);
	}

	void ShowNewSpinButton(bool show)
	{
		// Any pending delayed show is cancelled, so an explicit call always overrides the timer.
		CancelInvoke ("ShowNewSpinButton");

		// Without tickets the button appears only if the player can afford newSpinDiamondCost.
		if (show && tickets < 1) {
			show = Singleton<PlayerModel> .instance.HaveEnoughDiamond (newSpinDiamondCost);
		}

		Utils.SetEnableWithAlpha (newSpinButton, show);
	}

	void ShowCenterPlayCost()
	{
		// Reads the player model directly; with no tickets the diamond price is stored in
		// diamondCost for CenterButtonClicked.
		int ticket = (int)Singleton<PlayerModel>.instance.gameTicket;
		if (ticket > 0)
		{
			playDiamond.SetActive(false);
			playTicket.SetActive(true);
		}
		else
		{
			playTicket.SetActive(false);
			playDiamond.SetActive(true);
			diamondCost = GetPlayCost();
			diamondCostText.text = diamondCost.ToString();
		}
	}

	void TicketUpdated(int ticket)
	{
		// Keeps tickets in step with the player model and switches the new-spin button between a
		// ticket count and its diamond price.
		tickets = ticket;
		if (ticket > 0)
		{
			newSpinTicket.SetActive(true);
			newSpinDiamond.SetActive(false);
			ticketText.text = "x" + ticket;
		}
		else
		{
			newSpinTicket.SetActive(false);
			newSpinDiamond.SetActive(true);
			newSpinDiamondCost = GetPlayCost();
			newSpinDiamondText.text = newSpinDiamondCost.ToString();
		}

	}

	int GetPlayCost()
	{
		return 50;
	}

	/// <summary>
	/// Creates one prize for each BirdPrizeType value 1 through 9, then shuffles; list order
	/// matters because SlotButtonClicked maps list positions onto slot positions.
	/// </summary>
	void SetupPrizes()
	{
		allPrizes = new List<BirdGamePrize>();

		for (int i = 0; i < NUM_PRIZES; ++i)
		{
			BirdGamePrize prize = new BirdGamePrize();
			prize.SetupPrize((BirdPrizeType)(i +1));
			allPrizes.Add(prize);
		}

		Utils.Shuffle(allPrizes);
	}

	void RevealAllSlots()
	{
		foreach (BirdGameSlot slot in allSlots)
		{
			if (slot.slotState != BirdGameSlotState.Claimed)
			{
				slot.SetRevealed();
			}
		}
	}

	void DizzyAllSlots()
	{
		foreach (BirdGameSlot slot in allSlots)
		{
			if (slot.slotState != BirdGameSlotState.Claimed)
			{
				slot.SetDizzy();
			}
		}
	}

	/// <summary>
	/// Spaces unclaimed slots evenly on a circle of radius 3 starting at angle 0; e.g. with 8 slots
	/// they sit 45 degrees apart and slot 2 lands at (0, 3). Each is turned against the wheel's
	/// angle so it stays upright.
	/// </summary>
	void ArrangeSlots(bool animate = false)
	{
		BirdGameSlot[] slots = allSlots.Where(new Func<BirdGameSlot, bool>(slot => slot.slotState != BirdGameSlotState.Claimed)).ToArray();
		int num = slots.Length;
		for (int i = 0; i < num; ++i)
		{
			Vector3 new_pos = slots[i].transform.localPosition;
			float radians = (2 * Mathf.PI / num) * i;
			new_pos.y = radius * Mathf.Sin(radians);
			new_pos.x = radius * Mathf.Cos(radians);
			if (animate)
				LeanTween.moveLocal (slots [i].gameObject, new_pos, arrangeSlotAnimateTime);
			else
				slots[i].transform.localPosition = new_pos;
			slots[i].transform.localRotation = Quaternion.Euler(0, 0, -wheelCenterTransform.localRotation.eulerAngles.z);
			slots[i].gameObject.SetActive(true);

		}
	}

	/// <summary>
	/// After a 1 s delay the wheel turns from its current angle to minus 8 to 9 full turns over
	/// spinTime, then enters BirdPicking; slots turn dizzy at 3 s and the sound runs from 1 s to
	/// 5.1 s.
	/// </summary>
	void SpinWheel()
	{
		foreach (BirdGameSlot slot in allSlots)
		{
			if (slot.slotState != BirdGameSlotState.Claimed)
			{
				slot.SetCovered();
				slot.GetComponent<tk2dUIItem>().enabled = false;
			}
		}

		// e.g. a draw of 8.5 gives 8.5 * 360 = 3060 degrees.
		float spin = UnityEngine.Random.Range (spinRounds, spinRounds + 1) * 360;
		LeanTween.value (gameObject, AdjustWheelAndSlotRotation, wheelCenterTransform.localRotation.eulerAngles.z, -spin, spinTime).setEase (LeanTweenType.easeInOutQuad).setOnComplete (
			() => {
				SetState (BirdGameState.BirdPicking);
			}).setDelay (1.0f);
		LeanTween.delayedCall (1.0f + spinTime / 2, DizzyAllSlots);

		LeanTween.value (gameObject, AdjustSpinningSoundSpeed, 0.5f, 1.0f, spinTime / 2).setEase (LeanTweenType.easeOutQuad).setLoopPingPong (1).setDelay (1.0f);
		LeanTween.delayedCall (1.0f, () => {
			spinningSound.Play ();
		});
		LeanTween.delayedCall (1.1f + spinTime, () => {
			spinningSound.Stop ();
		});
	}

	/// <summary>
	/// Turning each unclaimed slot by -z keeps its content upright while the wheel rotates.
	/// </summary>
	void AdjustWheelAndSlotRotation(float z)
	{
		wheelCenterTransform.localRotation = Quaternion.Euler(0, 0, z);
		foreach (BirdGameSlot slot in allSlots)
		{
			if (slot.slotState != BirdGameSlotState.Claimed)
			{
				slot.transform.localRotation = Quaternion.Euler(0, 0, -z);
			}
		}
	}

	/// <summary>
	/// Pitch follows the tween from 0.5 up to 1 and back; below 0.75 volume ramps linearly, e.g.
	/// 0.5 gives 0, 0.625 gives 0.5, 0.75 gives 1, so the sound fades at both ends of the spin.
	/// </summary>
	void AdjustSpinningSoundSpeed(float z)
	{
		spinningSound.pitch = z;
		if (z < 0.75f) {
			float volume = (z - 0.5f) * 4;
			spinningSound.volume = volume;
		}
	}

	//Button events

	void CenterButtonClicked()
	{
		//Play
		switch (gameState)
		{
		case BirdGameState.Start:
			// A ticket is used before diamonds; both paths skip the spin and go straight to
			// picking.
			if (tickets > 0)
			{
				Singleton<PlayerModel>.instance.AddGameTicket(-1);
				SetState (BirdGameState.BirdPicking);
				Singleton<ObjectiveController>.instance.AddToBirdSpins (true);
				AudioController.instance.PlayUISound (SoundEnum.soundPurchase);
			}
			else if (Singleton<PlayerModel>.instance.HaveEnoughDiamond(diamondCost, true, PurchaseType.BirdGame, "StartGame"))
			{
				Singleton<PlayerModel>.instance.AddDiamond(-diamondCost);
				Singleton<AnalyticsModel>.instance.LogPurchaseItem("BirdGame.StartGame", ResourceType.Diamond, diamondCost);
				SetState (BirdGameState.BirdPicking);
				Singleton<ObjectiveController>.instance.AddToBirdSpins (true);
				AudioController.instance.PlayUISound (SoundEnum.soundPurchase);
			}
			break;
		case BirdGameState.ContinuePending:
			//Press continue
			if (Singleton<PlayerModel>.instance.HaveEnoughDiamond(diamondCost, true, PurchaseType.BirdGame, "Continue"))
			{
				AudioController.instance.PlayUISound (SoundEnum.soundPurchase);
				Singleton<PlayerModel>.instance.AddDiamond(-diamondCost);
				Singleton<AnalyticsModel>.instance.LogPurchaseItem("BirdGame.Continue", ResourceType.Diamond, diamondCost);
				Singleton<ObjectiveController>.instance.AddToBirdSpins (false);
				// The just-claimed slot is hidden so ArrangeSlots, which skips claimed slots,
				// closes the gap.
				if(pickedSlot) pickedSlot.gameObject.SetActive (false);
				// With a single prize left there is nothing to spread, so picking resumes without
				// a spin.
				if (allPrizes.Count > 1)
				{
					ArrangeSlots (true);
					// The spin waits for the 0.5 s rearrangement plus another 0.5 s.
					Invoke ("SpinWheel", arrangeSlotAnimateTime + 0.5f);
					SetState (BirdGameState.Spinning);
				}
				else
				{
					SetState (BirdGameState.BirdPicking);
				}
			}
			break;
		}
	}
	
	void SlotButtonClicked(tk2dUIItem slotButton)
	{
		//Pick a prize
		if (gameState != BirdGameState.BirdPicking) {
			return;
		}

		pickedSlot = slotButton.gameObject.GetComponent<BirdGameSlot>();

		//Only prize covered slot is pickable
		if (pickedSlot.slotState == BirdGameSlotState.Covered)
		{
			//Reveal the prize
			BirdGamePrize pickedPrize = PickNextPrize();

			// The prize was drawn at click time, so which slot is clicked does not change what is
			// won. ClaimPrize grants it at once and marks the slot Claimed, which the loop below
			// relies on to skip it.
			pickedSlot.SetPrize(pickedPrize);
			pickedSlot.ClaimPrize();

			// Still counts the picked prize, which is removed only after the spread.
			int num = allPrizes.Count;

			//After picking a prize, randomly spread other prizes to other slots
			int prizesIndex = allPrizes.IndexOf(pickedPrize);
			int slotIndex = System.Array.IndexOf(allSlots, pickedSlot);

			int numDiff = 0;

			// Places the other num - 1 prizes on the other unclaimed slots in the same circular
			// order; e.g. on the first pick with slotIndex 4 and prizesIndex 2, slot 5 gets prize
			// 3, slot 6 prize 4, and at i = 8 slot 3 gets prize 1.
			for (int i = 1; i < num; ++ i)
			{
				while (allSlots[(slotIndex + i + numDiff) % NUM_PRIZES].slotState == BirdGameSlotState.Claimed) ++numDiff;
				allSlots[(slotIndex + i + numDiff) % NUM_PRIZES].SetPrize(allPrizes[(prizesIndex + i ) % num]);
			}

			allPrizes.Remove(pickedPrize);

			//Before prize show, prevent slots from be clickable
			foreach (BirdGameSlot slot in allSlots)
			{
				slot.GetComponent<tk2dUIItem>().enabled = false;
			}

			// The prize text appears after 0.55 s; the next phase follows at 4 s.
			Invoke ("ShowGotPrize", 0.55f);
			Invoke("AfterPickPrize", 4.0f);
		}
		else
		{
			Debug.LogError("Rewarded a price thats not covered!");
		}
		
	}

	void ShowGotPrize()
	{
		// Fills the [XXX] and [YYY] placeholders with the prize name and count, then copies the
		// slot's sprite and scale.
		string s = Singleton<LocalizationModel>.instance.GetLocalizedString("BIRDGAME_GOT_PRIZE");
		s = Utils.ReplaceStringInString(s, "[XXX]", pickedSlot.PrizeName);
		s = Utils.ReplaceStringInString(s, "[YYY]", pickedSlot.birdGamePrize.prizeCount.ToString());

		bossDialogueText.transform.parent.gameObject.SetActive (false);
		gotPrizeText.transform.parent.gameObject.SetActive (true);
		gotPrizeText.text = s;
		prizeSprite.SetSprite(pickedSlot.prizeSprite.Collection, pickedSlot.prizeSprite.spriteId);
		prizeSprite.scale = pickedSlot.prizeSprite.scale;

		// Prizes worth 100 diamonds or more also get the grand prize effect and sound.
		if (pickedSlot.birdGamePrize.diamondCost >= 100) {
			ShowGrandPrizePS ();
		}
	}

	void ShowGrandPrizePS()
	{
		grandPrizePS.SetActive (true);
		AudioController.instance.PlayUISound (grandPrizeSound);
	}

	void AfterPickPrize()
	{
		bossDialogueText.transform.parent.gameObject.SetActive (true);
		gotPrizeText.transform.parent.gameObject.SetActive (false);

		grandPrizePS.SetActive (false);

		//After prize show
		if (allPrizes.Count > 0)
		{
			// Indexed by prizes claimed minus one: after the first pick 8 remain and index 0 is
			// used, after the eighth pick index 7.
			diamondCost = ServerVarsModel.birdGameContinueCost[NUM_PRIZES - allPrizes.Count -1];
			diamondCostText.text = diamondCost.ToString();
			SetState(BirdGameState.ContinuePending);
			bossDialogueText.text = Singleton<LocalizationModel>.instance.GetLocalizedString ("BIRDGAME_CONTINUE");
		}
		else
		{
			// Start rebuilds the round, but the center button is then hidden, leaving only the
			// new-spin button.
			SetState(BirdGameState.Start);
			bossDialogueText.text = Singleton<LocalizationModel>.instance.GetLocalizedString ("BIRDGAME_NEW_GAME");
			centerButton.gameObject.SetActive(false);
			ShowNewSpinButton(true);
		}
	}

	void NewSpinButtonClicked()
	{
		// Pays with a ticket or newSpinDiamondCost, then resets and goes straight to picking; it
		// can also be pressed during ContinuePending, dropping the unclaimed prizes. This is the
		// only path here that raises the play count read by GetDiamondWeight.
		if (tickets > 0)
		{
			Singleton<PlayerModel>.instance.AddGameTicket (-1);
		}
		else
		{
			if (Singleton<PlayerModel>.instance.HaveEnoughDiamond (newSpinDiamondCost, true, PurchaseType.BirdGame, "StartGame")) {
				Singleton<PlayerModel>.instance.AddDiamond (-newSpinDiamondCost);
				Singleton<AnalyticsModel>.instance.LogPurchaseItem ("BirdGame.StartGame", ResourceType.Diamond, newSpinDiamondCost);
			} else {
				return;
			}
		}

		Singleton<PlayerModel>.instance.IncrementBirdGamePlayCount ();

		Debug.LogError ("bird game play count:" + Singleton<PlayerModel>.instance.birdGamePlayCount);

		ResetGame();
		SetState(BirdGameState.BirdPicking);
		
	}

	void CloseButtonHandler()
	{
		AudioController.instance.PlaySound (SoundEnum.Click);
		Destroy();
	}


	//Other methods

	BirdGamePrize PickNextPrize()
	{
		// Each prize weighs 1 / GetDiamondWeight, so cheaper prizes are likelier; e.g. weights 10
		// and 40 give 0.1 and 0.025, an 80% and 20% chance. Weights are at least 1, so the total
		// is 0 only for an empty list.
		float totalWeight = 0;

		foreach (BirdGamePrize prize in allPrizes)
		{
			totalWeight += 1.0f / prize.GetDiamondWeight ();
		}

		if (totalWeight == 0)
			return null;

		float r = UnityEngine.Random.Range (0, totalWeight);

		foreach (BirdGamePrize prize in allPrizes)
		{
			r -= 1.0f / prize.GetDiamondWeight ();
			if (r <= 0)
			{
				return prize;
			}
		}
		return null;
	}

}
