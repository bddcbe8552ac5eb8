/*
 * Drives one wheel slot: an animated cover over a prize sprite and count. BirdGame moves it
 * between Empty, Covered, Revealed and Claimed through the Set methods and reads slotState to skip
 * claimed slots. SetPrize picks the sprite from the prize type, and ClaimPrize grants the prize,
 * bursts the cover and floats the prize up and out.
 */
using System;
using UnityEngine;

public class BirdGameSlot : MonoBehaviour
{
	public LWFSprite coverLwf;
	public GameObject prize;
	public tk2dSprite prizeSprite;
	public tk2dTextMesh prizeCountText;
	public tk2dSpriteCollectionData hudCollection;
	public tk2dSpriteCollectionData weaponPartCollection;

	/// <summary>
	/// Cached in Start and used to begin the loops at a random frame.
	/// </summary>
	LWFAnimationInfo idleAnimation;
	LWFAnimationInfo dizzyAnimation;

	readonly Vector3 hudSpriteScale = new Vector3(1.2f,1.2f,1.2f);
	readonly Vector3 weaponPartSpriteScale = new Vector3(.6f,.6f,.6f);
	readonly float floatUpY = 1.3f;

	public BirdGamePrize birdGamePrize { get; private set; }
	public BirdGameSlotState slotState { get; private set; }

	void Start()
	{
		idleAnimation = coverLwf.GetLWFAnimationInfo(BirdGameSlotAnimation.Idle);
		dizzyAnimation = coverLwf.GetLWFAnimationInfo(BirdGameSlotAnimation.Dizzy);
	}

	public void SetAppearEmpty()
	{
		coverLwf.gameObject.SetActive(false);
		prizeSprite.gameObject.SetActive(false);
		prizeCountText.gameObject.SetActive(false);
		slotState = BirdGameSlotState.Empty;
	}

	public void SetCovered()
	{
		coverLwf.gameObject.SetActive(true);

		// Enter plays only on the change into Covered, so an already covered slot keeps its loop.
		// The idle then starts at a random frame so slots do not animate in step, and loops from
		// its start afterwards.
		if (slotState != BirdGameSlotState.Covered)
		{
			coverLwf.PlayAnimation(BirdGameSlotAnimation.Enter);
			int r = UnityEngine.Random.Range(0, idleAnimation.frameCount);
			coverLwf.QueueClip(new LWFAnimationClip(idleAnimation.startFrame + r, idleAnimation.frameCount - r, LWFAnimationClipType.PlayOnce));
			coverLwf.QueueClip(new LWFAnimationClip(idleAnimation, LWFAnimationClipType.Loop));
		}
		slotState = BirdGameSlotState.Covered;
	}

	public void SetDizzy()
	{
		// A random start frame keeps the dizzy loops out of step between slots.
		int r = UnityEngine.Random.Range(0, dizzyAnimation.frameCount);
		coverLwf.PlayClipOnce(dizzyAnimation.startFrame + r, dizzyAnimation.frameCount - r);
		coverLwf.QueueClip(new LWFAnimationClip(dizzyAnimation, LWFAnimationClipType.Loop));
	}

	public void SetRevealed()
	{
		prizeSprite.gameObject.SetActive(true);
		prizeCountText.gameObject.SetActive(true);

		// The shrink plays only if the cover is still showing.
		if (slotState == BirdGameSlotState.Covered)
		{
			coverLwf.PlayAnimation(BirdGameSlotAnimation.Shrink);
		}
		slotState = BirdGameSlotState.Revealed;
	}

	public void SetPrize(BirdGamePrize birdGamePrize)
	{
		this.birdGamePrize = birdGamePrize;

		prize.SetActive(true);
		prizeCountText.text = birdGamePrize.prizeCount.ToString();

		switch (birdGamePrize.birdPrizeType)
		{
		case BirdPrizeType.CommonPart:
		case BirdPrizeType.MapPart:
		case BirdPrizeType.JoeBadge:
			// Sprite names are "weaponPart" plus the part id, drawn at half the scale of the HUD
			// icons.
			prizeSprite.SetSprite(weaponPartCollection, "weaponPart" + birdGamePrize.weaponPartID);
			prizeSprite.scale = weaponPartSpriteScale;
			break;
		case BirdPrizeType.Coin1:
		case BirdPrizeType.Coin2:
			prizeSprite.SetSprite(hudCollection, "goldIcon");
			prizeSprite.scale = hudSpriteScale;
			break;
		case BirdPrizeType.Diamond1:
		case BirdPrizeType.Diamond2:
			prizeSprite.SetSprite(hudCollection, "diamondIcon");
			prizeSprite.scale = hudSpriteScale;
			break;
		case BirdPrizeType.Heart1:
		case BirdPrizeType.Heart2:
			prizeSprite.SetSprite(hudCollection, "heartIcon");
			prizeSprite.scale = hudSpriteScale;
			break;
		}
	}

	public void ClaimPrize()
	{
		// The reward is granted before any animation plays.
		birdGamePrize.RewardPrize();
		slotState = BirdGameSlotState.Claimed;

		prizeSprite.gameObject.SetActive(true);
		prizeCountText.gameObject.SetActive(true);

		// The handler removes itself once Explode completes, so the pop sound plays once per
		// claim.
		coverLwf.animationCompleteDelegate += PlayPopSound;
		coverLwf.PlayAnimation(BirdGameSlotAnimation.Explode);
		coverLwf.QueueAnimation(BirdGameSlotAnimation.Explode2);

		Invoke ("FloatPrizeUp", 2);
	}

	void PlayPopSound(string completedAnim)
	{
		if (completedAnim == BirdGameSlotAnimation.Explode.ToString())
		{
			AudioController.instance.PlayUISound(SoundEnum.soundHeartPop);
			coverLwf.animationCompleteDelegate -= PlayPopSound;
		}
	}

	void FloatPrizeUp()
	{
		// Over 1.5 s the prize rises and fades; on completion it is hidden and its position and
		// colours are reset so the slot can be reused.
		LeanTween.value (gameObject, PrizeSpriteFloatUpdate, 0, 1, 1.5f).setOnComplete (() => {
			prize.SetActive(false);
			prize.transform.localPosition = Vector3.zero;
			prizeSprite.color = Color.white;
			prizeCountText.color = Color.white;
		});
		AudioController.instance.PlayUISound(SoundEnum.soundGetItem);
	}

	void PrizeSpriteFloatUpdate(float t)
	{
		// e.g. t = 0.5 gives y = 0.65 and alpha 0.5.
		Color color = new Color(1, 1, 1, 1 - t);
		float y = floatUpY * t;
		prize.transform.localPosition = new Vector3(0, y, 0);
		prizeSprite.color = color;
		prizeCountText.color = color;
	}

	/// <summary>
	/// Localized name used by BirdGame.ShowGotPrize; weapon parts use a key of "WeaponPart" plus
	/// the id.
	/// </summary>
	public string PrizeName
	{
		get
		{
			string s = string.Empty;
			switch (birdGamePrize.birdPrizeType)
			{
			case BirdPrizeType.CommonPart:
			case BirdPrizeType.MapPart:
			case BirdPrizeType.JoeBadge:
				s = Singleton<LocalizationModel>.instance.GetLocalizedString("WeaponPart" + birdGamePrize.weaponPartID);
				break;
			case BirdPrizeType.Coin1:
			case BirdPrizeType.Coin2:
				s = Singleton<LocalizationModel>.instance.GetLocalizedString("GOLD");
				break;
			case BirdPrizeType.Diamond1:
			case BirdPrizeType.Diamond2:
				s = Singleton<LocalizationModel>.instance.GetLocalizedString("DIAMOND");
				break;
			case BirdPrizeType.Heart1:
			case BirdPrizeType.Heart2:
				s = Singleton<LocalizationModel>.instance.GetLocalizedString("HEART");
				break;
			}
			return s;
		}
	}
}
