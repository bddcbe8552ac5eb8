/*
 * Runs a tap-to-play skateboard minigame as a state machine stepped in Update. Start waits for a
 * tap. Action moves a phone booth toward the skater, scores each time it wraps, and ends the game
 * on overlap. Ending lets the booth finish its pass while the skater spins. GameOver pays out the
 * score and after 3 s returns to Start. Taps are latched into hasInput and cleared at the end of
 * each Update, so a tap counts for one frame.
 */
using System.Collections;
using UnityEngine;

public class Stage2SkateGame : MonoBehaviour
{
	public TouchableObject gameInput;

	public GameObject bgSprite1, bgSprite2;
	public GameObject phoneBooth;
	public GameObject skaterGO;

	public tk2dSprite skaterSprite;

	public tk2dTextMesh scoreText;
	public tk2dTextMesh infoText;

	Vector3 bgSpritePos1, bgSpritePos2;
	Vector3 skaterPos;
	Vector3 phoneBoothPos;

	/// <summary>
	/// Local units per second; negative values move left.
	/// </summary>
	float bgScrollSpeed = -0.6f;
	float phoneBoothScrollSpeed = -1.25f;

	/// <summary>
	/// Half-widths of the hit box: the game ends when the skater and booth are closer than 0.25 in
	/// x and 0.7 in y.
	/// </summary>
	float horizontalBound = 0.25f;
	float verticalBound = 0.7f;

	bool scrollBackground;

	bool hasInput;
	bool jumping;

	int score;

	enum MiniGameState {
		Start,
		Action,
		Ending,
		GameOver
	};
	MiniGameState gameState;

	void Start () {
		bgSpritePos1 = bgSprite1.transform.localPosition;
		bgSpritePos2 = bgSprite2.transform.localPosition;

		skaterPos = skaterGO.transform.localPosition;
		phoneBoothPos = phoneBooth.transform.localPosition;

		gameInput.touchEventDelegate += AddInput;
	}

	public void AddInput (int touchIndex, TouchType touchType, Vector3 position) {
		if (touchType == TouchType.Began) {
			hasInput = true;
		}
	}

	void Update () {
		// In test mode, the space bar stands in for a tap.
		if (GameModel.isTestMode && Input.GetKeyDown (KeyCode.Space)) {
			AddInput (0, TouchType.Began, Vector3.zero);
		}

		if (gameState == MiniGameState.Start) {
			if (hasInput == true) {
				infoText.text = string.Empty;
				scrollBackground = true;
				gameState = MiniGameState.Action;
				// The starting tap does not also jump, because hasInput is cleared at the end of
				// this Update before Action runs.
				score = 0;
			}
		} else if (gameState == MiniGameState.Action) {
			if (hasInput == true) {
				if (jumping == false) {
					StartCoroutine (JumpSkater ());
				}
			}

			phoneBooth.transform.localPosition += Time.deltaTime * phoneBoothScrollSpeed * Vector3.right;

			// The booth wraps at the mirror of its start x. For example, a start x of 2 wraps at
			// -2, a 4-unit pass taking 3.2 s at 1.25 units/s, scoring one point.
			if (phoneBooth.transform.localPosition.x <= -phoneBoothPos.x) {
				phoneBooth.transform.localPosition = phoneBoothPos;

				score++;
			}

			Vector3 diff = skaterGO.transform.localPosition - phoneBooth.transform.localPosition;

			if (Mathf.Abs (diff.x) < horizontalBound && Mathf.Abs (diff.y) < verticalBound) {
				// EndGame sets the Ending state before its first yield, so this starts it only
				// once.
				StartCoroutine (EndGame ());
			}

			// Zero-padded to three digits; 7 shows as "007".
			scoreText.text = score.ToString ("000");
		} else if (gameState == MiniGameState.Ending) {
			// The booth keeps moving until it wraps, then parks at its start x, which ends this
			// branch.
			if (phoneBooth.transform.localPosition.x < phoneBoothPos.x) {
				phoneBooth.transform.localPosition += Time.deltaTime * phoneBoothScrollSpeed * Vector3.right;

				if (phoneBooth.transform.localPosition.x <= -phoneBoothPos.x) {
					phoneBooth.transform.localPosition = phoneBoothPos;
				}
			}
		} else if (gameState == MiniGameState.GameOver) {
			
		}

		if (scrollBackground) {
			bgSprite1.transform.localPosition += Time.deltaTime * bgScrollSpeed * Vector3.right;
			bgSprite2.transform.localPosition += Time.deltaTime * bgScrollSpeed * Vector3.right;

			// When the second tile reaches the first tile's start, the first jumps to the second
			// tile's start plus the same overshoot. The references then swap, so the two tiles
			// leapfrog without a gap.
			if (bgSprite2.transform.localPosition.x <= bgSpritePos1.x) {
				bgSprite1.transform.localPosition = bgSpritePos2 + (bgSprite2.transform.localPosition - bgSpritePos1);

				GameObject tempSprite = bgSprite1;
				bgSprite1 = bgSprite2;
				bgSprite2 = tempSprite;
			}
		}

		hasInput = false;
	}

	IEnumerator JumpSkater () {
		jumping = true;

		float jumpTime = 1.25f;
		float jumpTimer = 0f;
		float jumpHeight = 1f;

		skaterSprite.SetSprite ("Stage2_Sk8_0005");

		while (jumpTimer < jumpTime) {
			float percent = jumpTimer / jumpTime;

			// Half a sine wave: height 0 at both ends and the full 1 unit at 0.625 s.
			skaterGO.transform.localPosition = skaterPos + Mathf.Sin (percent * Mathf.PI) * jumpHeight * Vector3.up;

			jumpTimer += Time.deltaTime;
			yield return null;
		}

		skaterSprite.SetSprite ("Stage2_Sk8_0004");

		skaterGO.transform.localPosition = skaterPos;

		jumping = false;
	}

	IEnumerator EndGame () {
		gameState = MiniGameState.Ending;

		float spinTimer = 0f;
		float spinTime = 0.8f;
		float spinAmount = 720f;

		while (spinTimer < spinTime) {
			float percent = spinTimer / spinTime;

			// Two full turns (720 degrees) about the back axis over 0.8 s, then reset to upright.
			skaterGO.transform.localRotation = Quaternion.Euler (percent * spinAmount * Vector3.back);

			spinTimer += Time.deltaTime;
			yield return null;
		}

		skaterGO.transform.localRotation = Quaternion.identity;

		SwitchToGameOver ();
	}

	void SwitchToGameOver () {
		int earnedMoney = score;

		// Scores above 10 drop 10 coins and add the rest straight to gold; a score of 14 gives 10
		// coins plus 4 gold. Scores of 10 or less drop that many coins at the skater.
		if (earnedMoney > 10) {
			Singleton<StageController>.instance.DropCoins (10, infoText.gameObject.transform.position);
			Singleton<PlayerModel>.instance.AddGold (earnedMoney - 10);
		} else {
			Singleton<StageController>.instance.DropCoins (earnedMoney, skaterGO.transform.position);
		}

		scrollBackground = false;

		gameState = MiniGameState.GameOver;
		infoText.text = "Game Over";

		StartCoroutine (WaitAndSwitchToStart ());
	}

	IEnumerator WaitAndSwitchToStart () {
		yield return new WaitForSeconds (3f);

		// The score is kept until the next tap resets it on starting.
		gameState = MiniGameState.Start;
		infoText.text = "Tap to Start";
	}
}
