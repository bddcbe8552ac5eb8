// Stand-in for 2D Toolkit's tk2dSpriteAnimator: plays named clips of sprite frames. Keeps the clip asked for; no frames are shown.
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
	private string currentClipName;

	public void Play(string name)
	{
		currentClipName = name;
	}
}
