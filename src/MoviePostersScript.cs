/*
 * Lays out two columns of posters stacked downward. Every 15 seconds it scrolls each column up by
 * one spacing over scrollTime and wraps the highest poster back to the bottom, giving an endless
 * vertical carousel per column.
 */
using UnityEngine;
using System.Collections;

public class MoviePostersScript : MonoBehaviour {
	public GameObject [] posters1;
	float finalPosterHeight1 = 1.4f;
	float heightDifference1 = 2.7f;
	
	public GameObject[] posters2;
	float finalPosterHeight2 = 1.44f;
	float heightDifference2 = 3f;

	float scrollTime = 4f;
	
	void Start () {
		StartCoroutine(ScrollPosters());
		InitializePosters();
	}
	
	/// <summary>
	/// Poster i sits at finalHeight minus i times the spacing; for posters1 that gives 1.4, -1.3
	/// and -4.0. Z gets more negative for lower indexes, e.g. -0.03, -0.02, -0.01 for three
	/// posters.
	/// </summary>
	void InitializePosters()
	{
		int iCount = posters1.Length;
		for (int i = 0; i < iCount; i++)
		{
			Vector3 iNewPosition = posters1[i].transform.localPosition;
			iNewPosition.y = finalPosterHeight1 - (i * heightDifference1);
			iNewPosition.z = (iCount - i) * -0.01f;
			posters1[i].transform.localPosition = iNewPosition;
		}

		iCount = posters2.Length;
		for (int i = 0; i < iCount; i++)
		{
			Vector3 iNewPosition = posters2[i].transform.localPosition;
			iNewPosition.y = finalPosterHeight2 - (i * heightDifference2);
			iNewPosition.z = (iCount - i) * -0.01f;
			posters2[i].transform.localPosition = iNewPosition;
		}
	}
	
	IEnumerator ScrollPosters()
	{
		while(true)
		{
			yield return new WaitForSeconds(15f);
			
			StartCoroutine(ScrollUp(posters1, heightDifference1, finalPosterHeight1));
			StartCoroutine(ScrollUp(posters2, heightDifference2, finalPosterHeight2));

		}
	}

	public IEnumerator ScrollUp(GameObject[] scrollPoster, float heightDifference, float finalPosterHeight)
	{
		if(scrollPoster != null)
		{
			int numPosters = scrollPoster.Length;
			
			int topPoster = -1;
			float topHeight = 0;
			
			for(int i = 0; i < numPosters; i++)
			{
				Vector3 pos = scrollPoster[i].transform.localPosition;
				pos.y += heightDifference;
				pos.z -= 0.01f;
			
				Utils.MoveTo(scrollPoster[i], pos, scrollTime);

			}
			
			// Waits the tween length so the positions read below are the final ones.
			yield return new WaitForSeconds(scrollTime);
			
			for(int i = 0; i < numPosters; i++)
			{
				Vector3 pos = scrollPoster[i].transform.localPosition;
				if(pos.y >= topHeight)
				{					
					topPoster = i;
					topHeight = pos.y;
				}
			}
			
			// The highest poster moves down three spacings: in posters1, 4.1 - 8.1 = -4.0, the
			// slot of the last poster, so the layout repeats when a column holds three posters.
			// Its z is reset to 0, undoing the -0.01 added on each scroll.
			Vector3 bottomPos = scrollPoster[topPoster].transform.localPosition;
			bottomPos.y -= 3*heightDifference;
			bottomPos.z = 0f;
			
			scrollPoster[topPoster].transform.localPosition = bottomPos;
		}
	}
}
