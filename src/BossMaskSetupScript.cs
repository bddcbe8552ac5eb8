/*
 * Sizes this object to cover the main orthographic camera view at z -0.45, or destroys it when the
 * game controller disables the mask buffer. For example, an orthographic size of 5 at 16:9 gives
 * 17.78 by 10.
 */
using System;
using UnityEngine;

public class BossMaskSetupScript : MonoBehaviour
{
    private void Start()
    {
        if (Singleton<GameController>.instance.disableMaskBuffer)
        {
            UnityEngine.Object.Destroy(base.gameObject);
            return;
        }
        float width = HUD.GetAspectRatio() * 2f * Camera.main.orthographicSize;
        float height = Camera.main.orthographicSize * 2f;
        base.transform.localScale = new Vector3(width, height, 1f);
        base.transform.position = new Vector3(0f, 0f, -0.45f);
    }
}
