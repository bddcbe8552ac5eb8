/*
 * Stacks ten layout prefab copies down a scroll area, then sizes its content to fit.
 */
using UnityEngine;

public class ScrollListScript : MonoBehaviour
{
	public tk2dUILayout prefabItem;
	public tk2dUIScrollableArea manualScrollableArea;

	void Start()
	{
		prefabItem.transform.parent = null;
		
		float width = 0.0f;
		float height = (prefabItem.GetMaxBounds() - prefabItem.GetMinBounds()).y;
		
		for (int i = 0; i < 10; i++)
		{
			tk2dUILayout item = GameObject.Instantiate(prefabItem) as tk2dUILayout;
			item.transform.parent = manualScrollableArea.contentContainer.transform;
			// width accumulates item heights, so with height 2 the items sit at y 0, -2, -4 and
			// ContentLength ends at 20.
			item.transform.localPosition = new Vector3(0, -width, 0);
			
			width += height;
		}
		
		manualScrollableArea.ContentLength = width;
	}
}
