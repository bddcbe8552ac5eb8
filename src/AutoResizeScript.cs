/*
 * Scales this object uniformly in Awake by the main camera's aspect divided by 1.777, so an aspect
 * of 1.333 gives about 0.75.
 */
using UnityEngine;

public class AutoResizeScript : MonoBehaviour {
    
    float originalAspect = 1.777f;
    void Awake()
    {
        float currentAspect = Camera.main.aspect;
        
        float scaleX = currentAspect / originalAspect;
        float scaleY = currentAspect / originalAspect;
        if(transform != null)
        {
            transform.localScale = new Vector3(scaleX, scaleY, 1.0f);
        }
    }
}
