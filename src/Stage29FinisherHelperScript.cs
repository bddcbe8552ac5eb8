/*
 * Drives a terminal text overlay during a boss finisher, listening to the GameController finisher
 * events from Start until OnDestroy. FinisherStarted shows and clears the text. Each completed
 * action group from 2 to 10 then adds entry actionGroup - 2 of the script: even groups type a
 * command one character at a time, and odd groups append a prompt or reply in one step.
 * FinisherDone hides the text and spawns the explosion particle.
 */
using UnityEngine;
using System.Collections;

public class Stage29FinisherHelperScript : MonoBehaviour {

	public tk2dTextMesh terminalText;

	/// <summary>
	/// Pool of key-click sounds; one is picked at random for each typed character or appended
	/// entry.
	/// </summary>
	SoundEnum[] keyboardSounds = new SoundEnum[]{
		SoundEnum.KeyboardType1,
		SoundEnum.KeyboardType2,
		SoundEnum.KeyboardType3,
		SoundEnum.KeyboardType4,
		SoundEnum.KeyboardType5,
		SoundEnum.KeyboardType6,
		SoundEnum.KeyboardType7,
		SoundEnum.KeyboardType8,
	};

	/// <summary>
	/// Script read in order by FinisherActionCompleted. Even entries are commands that are typed
	/// out; odd entries are newline prompts or replies. Commands after the first start with a space
	/// because the previous entry ends in "&gt;".
	/// </summary>
	string[] terminalString = new string[] {
		"> mv -f /boss/leftArm /boss/head", 
		"\n>",
		" loop -slam /boss",
		"\n>",
		" rm -all /boss/limbs", 
		"\n>",
		" kill -obj /boss",
		"\nPermission denied\n>", 
		" sudo kill -obj /boss\n>",
		"\n>",
	};

	// Use this for initialization
	void Start () {
		Singleton<GameController>.instance.BossFinisherActionCompleted += FinisherActionCompleted;
		Singleton<GameController>.instance.BossFinisherStarted += FinisherStarted;
		Singleton<GameController>.instance.BossFinisherDone += FinisherDone;

		// Stays hidden until FinisherStarted fires.
		terminalText.gameObject.SetActive (false);
	}

	void OnDestroy() {
		Singleton<GameController>.instance.BossFinisherActionCompleted -= FinisherActionCompleted;
		Singleton<GameController>.instance.BossFinisherStarted -= FinisherStarted;
		Singleton<GameController>.instance.BossFinisherDone -= FinisherDone;
	}

	void FinisherActionCompleted (int actionGroup, int actionsLeftInGroup) {
		Debug.Log ("Finisher action completed: " + actionGroup + ", " + actionsLeftInGroup);

		// Text is added only when a group's last action finishes. For example, group 4 reaching 0
		// types entry 2, " loop -slam /boss".
		if(actionGroup == 2 && actionsLeftInGroup == 0) {
			Debug.LogWarning("Trigger typing 1");
			StartCoroutine(TypeOutString(0, 0.05f));
		}
		if(actionGroup == 3 && actionsLeftInGroup == 0) {
			AddTextToTerminal(1);
		}
			
		if(actionGroup == 4 && actionsLeftInGroup == 0) {
			Debug.LogWarning("Trigger typing 2");
			StartCoroutine(TypeOutString(2, 0.05f));
		}
		if(actionGroup == 5 && actionsLeftInGroup == 0) {
			AddTextToTerminal(3);
		}
		if(actionGroup == 6 && actionsLeftInGroup == 0) {
			StartCoroutine(TypeOutString(4, 0.05f));
		}
		if(actionGroup == 7 && actionsLeftInGroup == 0) {
			AddTextToTerminal(5);
		}
		if(actionGroup == 8 && actionsLeftInGroup == 0) {
			StartCoroutine(TypeOutString(6, 0.05f));
		}
		if(actionGroup == 9 && actionsLeftInGroup == 0) {
			AddTextToTerminal(7);
		}
		if(actionGroup == 10 && actionsLeftInGroup == 0) {
			StartCoroutine(TypeOutString(8, 0.05f));
		}													
	}

	void FinisherStarted () {
		terminalText.gameObject.SetActive (true);

		terminalText.text = string.Empty;
		// Commit is called after every text change so the mesh shows the new text.
		terminalText.Commit ();
	}

	void FinisherDone () {
		terminalText.gameObject.SetActive (false);

		// Optional; when set, it spawns at a fixed world point four units below the origin.
		if (bossExplodePS != null) {
			Instantiate (bossExplodePS, Vector3.down * 4f, Quaternion.identity);
		}
	}

	/// <summary>
	/// Adds one character per step, committing and playing a key sound each time, and waits delay
	/// seconds between steps. With 0.05 s, the 32-character first command takes about 1.6 s. It
	/// runs as a coroutine, so an append that arrives before it ends lands mid-command.
	/// </summary>
	IEnumerator TypeOutString(int id, float delay) {
		string stringToType = terminalString[id];
		char[] chars = stringToType.ToCharArray();

		foreach(char theChar in chars) {
			terminalText.text += theChar;
			terminalText.Commit();

			AudioController.instance.PlaySound(keyboardSounds[Random.Range(0, keyboardSounds.Length-1)], null, 1f);

			yield return new WaitForSeconds(delay);
		}
	}

	/// <summary>
	/// Appends a whole entry at once, with one key sound unless makeSound is false.
	/// </summary>
	void AddTextToTerminal(int id, bool makeSound = true) {

		terminalText.text += terminalString[id];
		terminalText.Commit();

		if (makeSound) {
			AudioController.instance.PlaySound (keyboardSounds [Random.Range (0, keyboardSounds.Length - 1)], null, 1f);
		}
	}

	/// <summary>
	/// Explosion spawned by FinisherDone; may be left unassigned.
	/// </summary>
	public ParticleSystem bossExplodePS;
}
