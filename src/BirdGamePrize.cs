/*
 * Holds one wheel prize: SetupPrize fixes its type, amount and diamond value, GetDiamondWeight
 * turns that value into the draw weight used by BirdGame.PickNextPrize, and RewardPrize credits
 * the amount once to the matching weapon or player store.
 */
using System;
using UnityEngine;

public class BirdGamePrize
{
	/// <summary>
	/// Set after the first RewardPrize so a second call grants nothing.
	/// </summary>
	bool rewarded = false;

	public BirdPrizeType birdPrizeType { get; private set; }
	public int prizeCount { get; private set; }
	/// <summary>
	/// Diamond value; drives both the draw weight and the grand-prize check in BirdGame.
	/// </summary>
	public int diamondCost { get; private set; }

	public WeaponPartID weaponPartID  { get; private set; }

	public void SetupPrize(BirdPrizeType _birdPrizeType)
	{
		birdPrizeType = _birdPrizeType;

		// Coin and diamond amounts are divided by ratio, scaled by a random factor within 1 plus
		// or minus randomRange, truncated and multiplied back, so they stay multiples of ratio;
		// e.g. 1000 coins with factor 1.13 gives 100, then 113, then 1130.
		int ratio = 10;

		switch (birdPrizeType)
		{
		case BirdPrizeType.JoeBadge:
			weaponPartID = WeaponPartID.JoeBadge;
			prizeCount = 1;
			diamondCost = ServerVarsModel.birdGameJoeBadgeDiamondCost;
			break;
		case BirdPrizeType.MapPart:
			weaponPartID = Singleton<WeaponModel>.instance.GetCrownRewardRandomMapPart();
			prizeCount = 1;
			diamondCost = Singleton<WeaponModel>.instance.GetWeaponPartBuyPrice(weaponPartID);
			break;
		case BirdPrizeType.CommonPart:
			weaponPartID = Singleton<WeaponModel>.instance.GetRandomCommonPart();
			prizeCount = 1;
			diamondCost = Singleton<WeaponModel>.instance.GetWeaponPartBuyPrice(weaponPartID);
			break;
		case BirdPrizeType.Coin1:
			ratio = 10;
			prizeCount = ServerVarsModel.prizeCoin1;
			prizeCount /= ratio;
			prizeCount = (int)(prizeCount * UnityEngine.Random.Range(1 - ServerVarsModel.randomRange, 1 + ServerVarsModel.randomRange));
			prizeCount *= ratio;
			diamondCost = Mathf.CeilToInt(prizeCount / ServerVarsModel.birdGameCoinDiamondRatio);
			break;
		case BirdPrizeType.Coin2:
			ratio = 10;
			prizeCount = ServerVarsModel.prizeCoin2;
			prizeCount /= ratio;
			prizeCount = (int)(prizeCount * UnityEngine.Random.Range(1 - ServerVarsModel.randomRange, 1 + ServerVarsModel.randomRange));
			prizeCount *= ratio;
			diamondCost = Mathf.CeilToInt(prizeCount / ServerVarsModel.birdGameCoinDiamondRatio);
			break;
		case BirdPrizeType.Diamond1:
			ratio = 5;
			prizeCount = ServerVarsModel.prizeDiamond1;
			prizeCount /= ratio;
			prizeCount = (int)(prizeCount * UnityEngine.Random.Range(1 - ServerVarsModel.randomRange, 1 + ServerVarsModel.randomRange));
			prizeCount *= ratio;
			diamondCost = prizeCount;
			break;
		case BirdPrizeType.Diamond2:
			ratio = 5;
			prizeCount = ServerVarsModel.prizeDiamond2;
			prizeCount /= ratio;
			prizeCount = (int)(prizeCount * UnityEngine.Random.Range(1 - ServerVarsModel.randomRange, 1 + ServerVarsModel.randomRange));
			prizeCount *= ratio;
			diamondCost = prizeCount;
			break;
		// Hearts are scaled without rounding to a multiple.
		case BirdPrizeType.Heart1:
			prizeCount = ServerVarsModel.prizeHeart1;
			prizeCount = (int)(prizeCount * UnityEngine.Random.Range(1 - ServerVarsModel.randomRange, 1 + ServerVarsModel.randomRange));
			diamondCost = Mathf.CeilToInt(prizeCount * ServerVarsModel.birdGameHeartCost);
			break;
		case BirdPrizeType.Heart2:
			prizeCount = ServerVarsModel.prizeHeart2;
			prizeCount = (int)(prizeCount * UnityEngine.Random.Range(1 - ServerVarsModel.randomRange, 1 + ServerVarsModel.randomRange));
			diamondCost = Mathf.CeilToInt(prizeCount * ServerVarsModel.birdGameHeartCost);
			break;
		}
	}

	/// <summary>
	/// Starts from diamondCost; while the play count is at most birdGameEarlyGameCount, weapon-part
	/// prizes are scaled by the early multiplier. Any result below 1 becomes 1, so PickNextPrize
	/// never divides by zero, and since the draw uses the inverse, a larger weight makes a prize
	/// rarer.
	/// </summary>
	public int GetDiamondWeight()
	{
		int weight = diamondCost;
		bool early = false;
		if ((int)Singleton<PlayerModel>.instance.birdGamePlayCount <= ServerVarsModel.birdGameEarlyGameCount)
		{
			if (birdPrizeType == BirdPrizeType.JoeBadge || birdPrizeType == BirdPrizeType.CommonPart || birdPrizeType == BirdPrizeType.MapPart)
			{
				early = true;
			}
		}
		if (GameModel.isTestMode)
		{
			Debug.LogError(birdPrizeType + " weight1:" + weight);
		}

		if (early)
		{
			weight = (int)(weight * ServerVarsModel.birdGameEarlyGameMultiplier);
		}
		if (weight < 1)
		{
			if (GameModel.isTestMode)
			{
				Debug.LogError("result is too small!:" + weight);
			}
			weight = 1;
		}
		if (GameModel.isTestMode)
		{
			Debug.LogError(birdPrizeType + " weight2:" + weight);
		}
		return weight;
	}
	//Method to actually give prize
	public void RewardPrize()
	{
		if (rewarded)
		{
			Debug.LogError("Attempt to reward prize twice!");
			return;
		}

		// Weapon parts go to WeaponModel by id; the others go to gold, diamonds or hearts.
		switch (birdPrizeType)
		{
		case BirdPrizeType.CommonPart:
		case BirdPrizeType.MapPart:
		case BirdPrizeType.JoeBadge:
			Singleton<WeaponModel>.instance.UpdateWeaponPartCountByOffset(weaponPartID, prizeCount);
		break;
		case BirdPrizeType.Coin1:
		case BirdPrizeType.Coin2:
			Singleton<PlayerModel>.instance.AddGold(prizeCount);
		break;
		case BirdPrizeType.Diamond1:
		case BirdPrizeType.Diamond2:
			Singleton<PlayerModel>.instance.AddDiamond(prizeCount);
		break;
		case BirdPrizeType.Heart1:
		case BirdPrizeType.Heart2:
			Singleton<PlayerModel>.instance.AddHeart(prizeCount);
		break;
		}

		rewarded = true;
	}

}
