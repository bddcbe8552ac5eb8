/*
 * Base behaviour for HUD panels: each panel registers with PanelModel's depth stack when it starts
 * and unregisters when it is hidden or destroyed, with brief scale and backdrop-fade animations.
 * Start calls Show, which calls AddPanel. Destroy plays the hide animation, calls RemovePanel,
 * then destroys the object. OnDestroy then calls RemovePanel again, which does nothing because the
 * set no longer holds the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PanelScript : MonoBehaviour
{
    public tk2dSprite darkScreen;

    /// <summary>
    /// When false, Show skips the pop-in and Destroy removes and destroys the panel at once.
    /// </summary>
    protected bool animateInOut = true;
    private bool customDestroyMethodCalled = false;

    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
        Show();
    }

    protected virtual void OnDestroy()
    {
        Hide();
    }

    public virtual void Show()
    {
        PanelModel.AddPanel(gameObject);
        if (animateInOut == true)
        {
            StartCoroutine(ShowAnimated());
        }
    }

    public virtual void Hide()
    {
        PanelModel.RemovePanel(gameObject);
    }

    /// <summary>
    /// This parameterless method only overloads UnityEngine.Object.Destroy; the Destroy(gameObject)
    /// calls in this class resolve to the engine's static method.
    /// </summary>
    public virtual void Destroy()
    {
        if (animateInOut == true)
        {
            StartCoroutine(HideAnimated(true));
        }
        else
        {
            PanelModel.RemovePanel(gameObject);
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// The backdrop starts at alpha 0 and fades back to its prefab alpha. Only x and y scale
    /// change. From a scale of 1, this passes 0.95 and 1.05 to Utils.Scale over 0.1 s, then returns
    /// to 1.
    /// </summary>
    protected virtual IEnumerator ShowAnimated()
    {
        if (darkScreen != null)
        {
            Color c = darkScreen.color;
            float end = c.a;
            c.a = 0;
            darkScreen.color = c;
            Utils.FadeTo(darkScreen.gameObject, end, 0.1f);
        }

        Vector3 originalScale = transform.localScale;
        Utils.Scale(gameObject, new Vector3( 0.95f * originalScale.x, 0.95f * originalScale.y, originalScale.z), new Vector3(1.05f * originalScale.x, 1.05f * originalScale.y, originalScale.z), 0.1f);
        yield return new WaitForSeconds(0.1f);
        Utils.ScaleTo(gameObject, new Vector3(originalScale.x, originalScale.y, originalScale.z), 0.1f);
    }

    protected virtual IEnumerator HideAnimated(bool destroyPanel)
    {
        if (darkScreen != null)
        {
            Utils.FadeTo(darkScreen.gameObject, 0, 0.1f);
        }

        Vector3 originalScale = transform.localScale;
        Utils.ScaleTo(gameObject, new Vector3(0.8f * originalScale.x, 0.8f * originalScale.y, originalScale.z), 0.1f);
        yield return new WaitForSeconds(0.1f);

        // Unregistered only after the 0.1 s shrink, so the panel keeps its depth slot while it
        // animates out.
        PanelModel.RemovePanel(gameObject);
        if (destroyPanel)
        {
            Destroy(gameObject);
        }
        else
        {
            // The panel stays in the scene but is no longer registered; its backdrop fades to full
            // alpha and its scale is restored.
            if (darkScreen != null)
            {
                Utils.FadeTo(darkScreen.gameObject, 1, 0.2f);
            }
            Utils.ScaleTo(gameObject, new Vector3(originalScale.x, originalScale.y, originalScale.z), 0.1f);
        }
    }
}
