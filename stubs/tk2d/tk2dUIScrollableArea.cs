// Stand-in for 2D Toolkit's tk2dUIScrollableArea: a scrolled area whose content lives under contentContainer; keeps the content length (nothing scrolls).
using UnityEngine;

public class tk2dUIScrollableArea : MonoBehaviour
{
	public GameObject contentContainer;

	private float contentLength;

	public float ContentLength
	{
		get { return contentLength; }
		set { contentLength = value; }
	}
}
