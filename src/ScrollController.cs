/*
 * Fills a scroll list at startup with ten copies of a prefab.
 */
using UnityEngine;

public class ScrollController : MonoBehaviour
{
	public GameObject listItemPrefab;
	public UIScrollList scrollList;

	// Use this for initialization
	void Start ()
	{
		// Falls back to a UIScrollList on this object if none is assigned.
		if (scrollList == null)
		{
			scrollList = GetComponent<UIScrollList>();
		}

		for (int i = 0; i < 10; ++i)
		{
			GameObject go = GameObject.Instantiate(listItemPrefab) as GameObject;
			scrollList.AddItem(go);
		}
	}
}
