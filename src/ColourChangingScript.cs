using UnityEngine;

public class ColourChangingScript : MonoBehaviour {

	/// <summary>
	/// Simple script to change colour of the objects to change on script start.
	/// </summary>
	
	public tk2dBaseSprite[] objectsToChange;

	// Use this for initialization
	void Start () {
		SwapColours ();
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void SwapColours() {
		// Color.clear stands for no colour given, which picks a random colour instead.
		SwapColours (Color.clear);
	}

	public void SwapColours(Color newColor) {
		Color color = newColor;
		// A caller cannot actually set a clear colour this way, since it is replaced by a random
		// one.
		if (color == Color.clear) {
			color = new Color(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f));
		}
		for (var x = 0; x < objectsToChange.Length; x++) {
			objectsToChange[x].color = color;
		}

	}

}
