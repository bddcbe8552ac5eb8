/*
 * Map speech bubble that bobs up and down and shows localized text for a given ID. It fades out
 * and destroys itself ten seconds after InitializeBubble or when its button is clicked.
 */
using UnityEngine;
using System.Collections;

public class MapBubbleScript : MonoBehaviour 
{
	public tk2dTextMesh bubbleText;
	public tk2dUIItem bubbleButton;
	
	float yOffsetTimer = 0.0f;
	
	bool isFading = false;
	
	float sinMultiplier = 5.0f;
	float yOffsetAmount = 0.1f;
	float initY = 2.1f;
	
	float destroyTime = 10.0f;
	
	/// <summary>
	/// Localization key kept so SetFont can read the string again when the language changes.
	/// </summary>
	string textID = string.Empty;
	
	
	void ChangedLanguageHandler(Language iLanguage)
	{
		SetFont();
	}
	
	void SetFont()
	{
		LocalizationModel localizationModel = LocalizationModel.instance;
		
		localizationModel.SetFont(bubbleText, false);
		
		bubbleText.text = localizationModel.GetLocalizedString(textID);
	}
	
	// Update is called once per frame
	void Update () 
	{
		Vector3 pos = gameObject.transform.localPosition;
		
		yOffsetTimer += Time.deltaTime;
		float newYOffsetSin = Mathf.Sin(yOffsetTimer * sinMultiplier);
		
		// y = 2.1 + 0.1·sin(5t), so the bubble moves between 2.0 and 2.2 with a period of about
		// 1.26 s.
		pos.y = yOffsetAmount * newYOffsetSin + initY;
		
		gameObject.transform.localPosition = pos;
	
	}
	
	public void InitializeBubble(string iText)
	{
		transform.localPosition = new Vector3(0, initY, -0.6f);
		
		textID = iText;

		SetFont();
		
		bubbleButton.OnClick += BubbleButtonHandler;
		
		StartCoroutine(FadeOutAndDestroyDelayed());
	}
	
	void BubbleButtonHandler()
	{
		StartCoroutine(FadeOutAndDestroy());
	}
	
	IEnumerator FadeOutAndDestroyDelayed()
	{
		yield return new WaitForSeconds(destroyTime);
		StartCoroutine(FadeOutAndDestroy());
	}
	
	IEnumerator FadeOutAndDestroy()
	{	
		// isFading makes the timed path and the click path lead to a single fade and Destroy.
		if(!isFading)
		{
			isFading = true;

			Utils.FadeTo(gameObject, 0, 0.5f);
			Utils.FadeTo(bubbleText.gameObject, 0, 0.5f);
			
			yield return new WaitForSeconds(0.5f);
			
			Destroy(gameObject);
		}
	}
}
