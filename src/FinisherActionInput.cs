/*
 * Base behaviour for one timed input step of a finisher, plus a floating coin popup. After
 * Initialize, ActivateActionInput places it and starts the countdown. Update then decrements the
 * timer, reveals the tutorial object after tutorialWaitTime seconds and forwards mouse and
 * first-touch events to the virtual Touch hooks. A step ends by timeout, by FailActionInput, by
 * DeactivateActionInput, or through CompleteActionWithAnimation, whose animation callback pays
 * gold in proportion to the time left.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FinisherActionInput : MonoBehaviour
{
    public FinisherInputLWFSprite inputLWF = null;
    
    protected FinisherController ownerFinisherController;
    
    public bool isActive { get; private set; }
    public float actionTime { get; private set; }
    public float actionTimer { get; private set; }
    public float actionReward { get; private set; }
    public FinisherActionType finisherActionType { get; private set; }
    /// <summary>
    /// Recorded by TouchEnd and passed to the controller when the action completes.
    /// </summary>
    protected Vector3 endTouchPosition;
    
    public GameObject tutorialGameObject;
    
    /// <summary>
    /// Seconds after activation before the tutorial hint appears.
    /// </summary>
    protected float tutorialWaitTime = 1f;
    
    protected virtual void Awake()
    {
        if(tutorialGameObject != null)
        {
            tutorialGameObject.SetActive(false);
        }
        isActive = false;
    }
    
    public virtual void Initialize(FinisherController ownerFinisherController, FinisherActionType finisherActionType)
    {
        this.ownerFinisherController = ownerFinisherController;
        this.finisherActionType = finisherActionType;
    }
    
    protected virtual void Update()
    {
        // The actionTimer > 0 condition stops the countdown after expiry, so ActionTimerExpired
        // fires once per activation.
        if(isActive && actionTimer > 0)
        {
            actionTimer -= Time.deltaTime;
            UpdateTutorialCheck();
            
            if(actionTimer <= 0)
            {
                // Clamped to zero so the reward computed from the remaining time cannot go
                // negative.
                actionTimer = 0f;
                ActionTimerExpired();
            }
        }
        
        //Receive and send touch input depending on mouse or touch events from device
        if(isActive)
        {
            // Mouse and touch are polled independently, so both routes can call the hooks in the
            // same frame.
            if(Input.GetMouseButtonDown(0))
            {
                Vector3 touchPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // Z is zeroed so touch points lie on the 2D play plane.
                touchPosition.z = 0f;
                TouchBegan(touchPosition);
            }
            else if(Input.GetMouseButton(0))
            {
                Vector3 touchPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                touchPosition.z = 0f;
                TouchMoved(touchPosition);
            }
            else if(Input.GetMouseButtonUp(0))
            {
                Vector3 touchPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                touchPosition.z = 0f;
                TouchEnd(touchPosition);
            }
            
            // Only the first touch is used.
            if(Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);
                if(touch.phase == TouchPhase.Began)
                {
                    Vector3 touchPosition = Camera.main.ScreenToWorldPoint(touch.position);
                    touchPosition.z = 0f;
                    TouchBegan(touchPosition);
                }
                else if(touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
                {
                    Vector3 touchPosition = Camera.main.ScreenToWorldPoint(touch.position);
                    touchPosition.z = 0f;
                    TouchMoved(touchPosition);
                }
                else if(touch.phase == TouchPhase.Ended)
                {
                    Vector3 touchPosition = Camera.main.ScreenToWorldPoint(touch.position);
                    touchPosition.z = 0f;
                    TouchEnd(touchPosition);
                }
            }
        }
    }
    
    protected virtual void UpdateTutorialCheck()
    {
        // For example, with actionTime 3 and wait 1, the hint appears once actionTimer drops below
        // 2.
        if(tutorialGameObject != null && actionTimer < actionTime - tutorialWaitTime && ! tutorialGameObject.activeInHierarchy)
        {
            tutorialGameObject.SetActive(true);
        }
    }

    protected virtual void TouchBegan(Vector3 touchPosition)
    {
    
    }
    
    protected virtual void TouchMoved(Vector3 touchPosition)
    {
    
    }
    
    protected virtual void TouchEnd(Vector3 touchPosition)
    {
        // Overrides that skip base leave endTouchPosition unchanged.
        endTouchPosition = touchPosition;
    }
    
    /// <summary>
    /// The base version ignores parameters, and the countdown starts from the full actionTime.
    /// </summary>
    public virtual void ActivateActionInput(Vector3 inPosition, float actionTime, float actionReward, Dictionary<string, object> parameters = null)
    {
        transform.position = inPosition;
        isActive = true;
        if(tutorialGameObject != null)
        {
            tutorialGameObject.SetActive(false);
        }
        
        this.actionTime = actionTime;
        actionTimer = actionTime;
        this.actionReward = actionReward;
    }
    
    public virtual void FailActionInput(Vector3 outPosition, FinisherInputAnimations anim = FinisherInputAnimations.None)
    {
        isActive = false;
        // Input and countdown stop at once, but the move away waits 0.15 s so the fail animation
        // plays in place.
        StartCoroutine(FailAnimationWaiter(anim, outPosition));
    }

    private IEnumerator FailAnimationWaiter(FinisherInputAnimations animToPlay, Vector3 outPosition)
    { 
        inputLWF.PlayAnimation(animToPlay, LWFAnimationClipType.PlayOnce, 0);
        
        yield return new WaitForSeconds(0.15f);

        transform.position = outPosition;
    }
    
    public virtual void DeactivateActionInput(Vector3 outPosition)
    {
        transform.position = outPosition;
        isActive = false;
    }
    
    protected virtual void CompleteActionWithAnimation(FinisherInputAnimations animToPlay)
    {
        isActive = false;
        inputLWF.PlayAnimation(animToPlay, LWFAnimationClipType.PlayOnce, 0);
        // AnimComplete unsubscribes itself, so the reward is paid once per completion.
        inputLWF.animationCompleteDelegate += AnimComplete;
    }
    
    protected void AnimComplete(string animEnum)
    {
        inputLWF.animationCompleteDelegate -= AnimComplete;
        ActionComplete();
    }
    
    protected virtual void ActionComplete()
    {
        // For example, with actionTime 2, 0.5 s left and reward 100, the player gets 25 gold; the
        // int cast truncates fractions.
        float amount = ((actionTimer / actionTime) * actionReward);
        Singleton<PlayerModel>.instance.AddGold((int)amount);
        Debug.Log("Reward player " + ((int)amount));
        ownerFinisherController.FinisherActionCompleted(this, endTouchPosition, (int)amount);
    }
    
    protected virtual void ActionTimerExpired()
    {
        ownerFinisherController.FinisherActionTimedOut(this);
    }
}



public class FinisherCoinUI : MonoBehaviour
{
    public tk2dTextMesh coinText;
    public tk2dSprite coinSprite;
    public AudioSource successChime;
    
    /// <summary>
    /// Upward speed in world units per second.
    /// </summary>
    private float moveSpeed = 2f;
    
    public void Initialize(int coinAmount, int orderInSequence)
    {
        coinText.text = "+" + coinAmount;
        StartCoroutine(DoAnimation(0.8f));
        // Pitch falls by 0.12 per step: order 0 gives 1.3 and order 2 gives 1.06.
        successChime.pitch = 1.3f - ((float)orderInSequence * 0.12f);
        successChime.Play();
    }
    
    private IEnumerator DoAnimation(float animTime)
    {
        // For the first half of animTime the popup rises fully opaque, and in the second half it
        // keeps rising while fading.
        float timer = animTime / 2;
        while(timer > 0)
        {
            timer -= Time.deltaTime;
            transform.position += Time.deltaTime * moveSpeed * Vector3.up;
            yield return null;
        }
        
        timer = animTime / 2;
        while(timer > 0)
        {
            timer -= Time.deltaTime;
            transform.position += Time.deltaTime * moveSpeed * Vector3.up;
            // Alpha is timer/animTime, so the fade starts at 0.5. For example, animTime 0.8 gives
            // timer 0.4, which gives alpha 0.5, falling to 0.
            coinText.color = new Color(1f, 1f, 1f, timer / animTime);
            coinSprite.color = new Color(1f, 1f, 1f, timer / animTime);
            yield return null;
        }
 
        // The popup removes itself once the fade ends.
        Destroy(gameObject);
    }
}
