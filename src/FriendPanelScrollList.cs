/*
 * Loads only the friend rows that are in view. While the list scrolls, each frame finds the run of
 * items that overlap the viewport, activates and unhides them, and calls LoadFBImage on their
 * FriendsListItemScript. The search starts at an index estimated from scrollPos and walks to the
 * first visible item, then forward until an item reaches the far edge. Items outside that range
 * are left as they are.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class FriendPanelScrollList:UIScrollList {
	private void Update(){
		if(isScrolling)
			CheckItemsToLoad();
	}
	
	public void CheckItemsToLoad(){
		List<IUIListObject> itemsToLoad = new List<IUIListObject>();
		IUIListObject firstItem = null;
		float objYPos;
		float topRange;
		float bottomRange;
		
		objYPos = mover.transform.localPosition.y;
		
		// These are the viewport edges shifted by minus the mover's y, so they compare directly
		// with an item's localPosition.y plus its edge offset.
		topRange = viewableAreaActual.y * 0.5f - objYPos;
		bottomRange = viewableAreaActual.y * -0.5f - objYPos;
		
		// Starting guess: 11 items at scrollPos 0.5 give (int)(10 * 0.5) = 5, and clamping keeps
		// overscroll inside 0..Count-1.
		int index = (int)((items.Count - 1) * Mathf.Clamp01(scrollPos));
		if(items.Count == 0)
			return;
		
		if(direction == DIRECTION.TtoB_LtoR){
			
			objYPos = items[index].transform.localPosition.y;
			
			//find first item to start from
			if(items[index].BottomRightEdge.y + objYPos <= topRange){
				
				// The guessed item already ends below the top edge, so walk back to the last item
				// that ends above it. The item after that one is the first visible, or item 0 if
				// the walk reaches -1.
				for(index--; index > -1; index--){
					objYPos = items[index].transform.localPosition.y;
					if(items[index].BottomRightEdge.y + objYPos > topRange){
						break;
					}
				}
				firstItem = items[index + 1];
				
			}
			else{
				
				// The guessed item lies wholly above the top edge, so walk forward; if no item
				// reaches below that edge, firstItem stays null and nothing is shown or loaded.
				for(; index < items.Count; index++){
					objYPos = items[index].transform.localPosition.y;
					if(items[index].BottomRightEdge.y + objYPos <= topRange){
						firstItem = items[index];
						break;
					}
				}
			}
			
			if(firstItem != null){		
					
				itemsToLoad.Add(firstItem);
				
				if(!firstItem.gameObject.active)
					firstItem.gameObject.SetActiveRecursively(true);
				
				firstItem.Hide(false);
				firstItem.ClippingRect = clientClippingRect;
				
				//find last item
				objYPos = firstItem.transform.localPosition.y;
				if(firstItem.BottomRightEdge.y + objYPos > bottomRange){
					// Relies on Index matching the item's position in items. Items that end above
					// the bottom edge are set unclipped; the first item that reaches the edge gets
					// the clipping rectangle, like the straddling first item, and ends the walk.
					for(index = firstItem.Index + 1; index < items.Count; index++){
						objYPos = items[index].transform.localPosition.y;
						if(items[index].BottomRightEdge.y + objYPos <= bottomRange){
							if(!items[index].gameObject.active)
								items[index].gameObject.SetActiveRecursively(true);
							
							items[index].Hide(false);
							items[index].ClippingRect = clientClippingRect;
							itemsToLoad.Add(items[index]);
							break;
						}
						else{
							if(!items[index].gameObject.active)
								items[index].gameObject.SetActiveRecursively(true);
							
							items[index].Hide(false);
							items[index].Clipped = false;
							itemsToLoad.Add(items[index]);
						}
					}
				}
				
			}
		}
		else{
			
			// Every other direction mirrors the search with top edges, starting against
			// bottomRange and stopping at the first item whose top reaches topRange.
			objYPos = items[index].transform.localPosition.y;
			
			//find first item to start from
			if(items[index].TopLeftEdge.y + objYPos >= bottomRange){
				
				for(index--; index > -1; index--){
					objYPos = items[index].transform.localPosition.y;
					if(items[index].TopLeftEdge.y + objYPos < bottomRange){
						break;
					}
				}
				firstItem = items[index + 1];
				
			}
			else{
				
				for(; index < items.Count; index++){
					objYPos = items[index].transform.localPosition.y;
					if(items[index].TopLeftEdge.y + objYPos >= bottomRange){
						firstItem = items[index];
						break;
					}
				}
			}
			
			if(firstItem != null){
				
				
				itemsToLoad.Add(firstItem);
				
				if(!firstItem.gameObject.active)
					firstItem.gameObject.SetActiveRecursively(true);
				
				firstItem.Hide(false);
				firstItem.ClippingRect = clientClippingRect;
				
				//find last item
				objYPos = firstItem.transform.localPosition.y;
				if(firstItem.TopLeftEdge.y + objYPos < topRange){
					for(index = firstItem.Index + 1; index < items.Count; index++){
						objYPos = items[index].transform.localPosition.y;
						if(items[index].TopLeftEdge.y + objYPos >= topRange){
							if(!items[index].gameObject.active)
								items[index].gameObject.SetActiveRecursively(true);
							
							items[index].Hide(false);
							items[index].ClippingRect = clientClippingRect;
							itemsToLoad.Add(items[index]);
							break;
						}
						else{
							if(!items[index].gameObject.active)
								items[index].gameObject.SetActiveRecursively(true);
							
							items[index].Hide(false);
							items[index].Clipped = false;
							itemsToLoad.Add(items[index]);
						}
					}
				}
			}
		}
		
		if(firstItem != null){
			
			//load images from server
			foreach(IUIListObject item in itemsToLoad){
				if(item != null){
					FriendsListItemScript script = item.gameObject.GetComponent<FriendsListItemScript>();
					if(script != null)
						script.LoadFBImage();
				}
			}
		}
	}
}
