/*
 * Swaps the boss art in an intro LWF sprite: once a child MeshRenderer appears, the pixels of a
 * newly built boss sheet are written into that renderer's existing texture.
 */
using UnityEngine;
using System.Collections;



public class IntroLWFSprite : LWFSprite
{
	public void SetBossSheet (BossInfo iBossInfo) {
		StartCoroutine (SetBossSheetSoon (iBossInfo));
	}

	private IEnumerator SetBossSheetSoon (BossInfo iBossInfo) {
		yield return null;

		float expireTime = Time.time + 10.5f;

		// Polls every frame for about 10.5 seconds at most, since the renderer may not exist yet.
		// On timeout the sheet is left unchanged.
		while (GetComponentInChildren<MeshRenderer> () == null) {
			if (Time.time >= expireTime) {
				if (GameModel.isTestMode) {
					Debug.LogError ("Could not get the Mesh Render for the Boss Info Boss");
				}
				yield break;
			}
			yield return null;
		}
		SetSheet (iBossInfo);
	}

	private void SetSheet (BossInfo iBossInfo) {
		Texture2D bossSheet = GetComponentInChildren<MeshRenderer> ().material.mainTexture as Texture2D;
		Texture2D newSheet = (Texture2D)Singleton<BossController>.instance.CreateSheet (iBossInfo, BossSizeLWF.Normal);
		Color32[] newSheetPixels = newSheet.GetPixels32 ();
		// Resizing first lets the existing texture, which the material still references, take the
		// new sheet's pixel count.
		bossSheet.Resize (newSheet.width, newSheet.height);
		bossSheet.SetPixels32 (newSheetPixels);
		bossSheet.Apply ();
	}
}
