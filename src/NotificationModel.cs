/*
 * Creates and tracks HUD notifications. Center and friend notifications share one list and stack
 * at the top of the HUD, while fairy notifications and their optional timer notifications each
 * have a list of their own. Each new center or friend notification is created under the HUD and
 * slid down into a top-anchored slot. Every notification already in the list is then shifted down
 * by the new one's height, so the newest sits on top. A coroutine started in Start checks the
 * shared list every five seconds and destroys all its entries at once, but only when each reports
 * doneShowing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NotificationModel : Singleton<NotificationModel> {
    public GameObject centerNotificationPrefab;
    
    /// <summary>
    /// Holds both kinds of stacked notification. Adding a FriendNotificationContainer here compiles
    /// only because that type is a CenterNotificationContainer.
    /// </summary>
    private List<CenterNotificationContainer> allCenterNotificationContainers;

    public GameObject friendsNotificationPrefab;

    public List<FairyNotificationScript> allFairyNotifications {get; private set;}
    public List<FairyTimerNotificationScript> allFairyTimeNotifications {get; private set;}

    public GameObject fairyNotificationPrefab;
    public GameObject fairyTimerNotificationPrefab;

    /// <summary>
    /// base.Awake runs first. The lists are created in Awake, so a create call made from another
    /// object's Start, which Unity runs after every Awake, finds them ready.
    /// </summary>
    protected override void Awake() {
        base.Awake();
        
        allCenterNotificationContainers = new List<CenterNotificationContainer>();
        allFairyNotifications = new List<FairyNotificationScript>();
        allFairyTimeNotifications = new List<FairyTimerNotificationScript>();
    }

    // Use this for initialization
    void Start () {
        // The cleanup loop runs for as long as this component stays enabled and alive.
        StartCoroutine(RemoveEmptyTextLoop());
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Checks only every five seconds, so finished notifications can stay in the scene for up to
    /// that long after the last one is done.
    /// </summary>
    IEnumerator RemoveEmptyTextLoop() {
        while(true) {
            yield return new WaitForSeconds(5f);

            if(this.allCenterNotificationContainers.Count > 0) {
                EmptyNullInList();
            }
        }
    }

    /// <summary>
    /// Cleanup is all-or-nothing. A single container still showing keeps every container alive
    /// until a later check, including those already done.
    /// </summary>
    void EmptyNullInList() {
        bool allDisabled = true;
        foreach(var center in this.allCenterNotificationContainers) {
            if(center.doneShowing == false) {
                allDisabled = false;
            }
        }

        if(allDisabled) {
            foreach(var center in this.allCenterNotificationContainers) {
                Object.Destroy(center.gameObject);
            }

            // Clear follows the destroy loop, so the list never keeps references to destroyed
            // objects and later pushes skip them.
            this.allCenterNotificationContainers.Clear();
        }
    }

    /// <summary>
    /// Shortcut for a plain notification with sound.
    /// </summary>
    public void CreateNotification(string iText) {
        this.CreateNotification(iText, NotificationType.Normal, true);
    }

    /// <summary>
    /// Returns quietly when no prefab is assigned. Alert and Error both tint the text red; Normal
    /// and any other type keep the prefab's color.
    /// </summary>
    public void CreateNotification(string iText, NotificationType iType, bool playSound = true) {
        if(centerNotificationPrefab == null) {
            return;
        }

        GameObject notificationGo = (GameObject)Object.Instantiate(centerNotificationPrefab);
        // Parenting under the HUD makes the later localPosition math relative to the HUD.
        notificationGo.transform.parent = HUD.instance.transform;

        CenterNotificationContainer notificationScript = notificationGo.GetComponent<CenterNotificationContainer>();
        notificationScript.ShowText(iText, iType, playSound);
        if(iType == NotificationType.Alert) {
            notificationScript.SetColor(Color.red);
        } else if(iType == NotificationType.Error) {
            notificationScript.SetColor(Color.red);
        }

        // orthographicSize is half the visible height, so size plus the camera's local y gives the
        // top edge; subtracting half the height puts the top of the notification on that edge.
        // Example: size 5, camera y 0, height 1 gives y = 4.5.
        float moveInYPosition = HUD.instance.hudCamera.orthographicSize + HUD.instance.hudCamera.gameObject.transform.localPosition.y- notificationScript.height / 2f;

        MoveInNotification(notificationGo, new Vector3(0f, moveInYPosition, -80f));
        // The push runs before this notification joins the list, so only the older ones move down,
        // each by the new one's height.
        PushAllNotificaiontsUp(notificationScript.height);

        allCenterNotificationContainers.Add(notificationScript);
    }

    public void CreateFriendNotification(FriendsNotification newNotification) {

        if (friendsNotificationPrefab == null)
        {
            return;
        }

        // Same placement and stacking as CreateNotification, but the content comes from the
        // FriendsNotification data and there is no color choice.
        GameObject notificationGo = (GameObject)Object.Instantiate(friendsNotificationPrefab);
        notificationGo.transform.parent = HUD.instance.transform;

        FriendNotificationContainer notificationScript = notificationGo.GetComponent<FriendNotificationContainer>();
        notificationScript.SetUpNotification(newNotification);

        float moveInYPosition = HUD.instance.hudCamera.orthographicSize + HUD.instance.hudCamera.gameObject.transform.localPosition.y - notificationScript.height / 2f;

        MoveInNotification(notificationGo, new Vector3(0f, moveInYPosition, -80f));
        PushAllNotificaiontsUp(notificationScript.height);

        allCenterNotificationContainers.Add(notificationScript);
    }

    /// <summary>
    /// The start point is above the target by the height of the child named "BG", which every
    /// notification prefab must have, and the slide down lasts 0.2 seconds.
    /// </summary>
    void MoveInNotification(GameObject notificationGO, Vector3 notificationPosition) {
        Vector3 fromPosition = notificationPosition;
        fromPosition.y = notificationPosition.y + notificationGO.transform.Find("BG").GetComponent<Renderer>().bounds.size.y;
        Utils.SimpleMoveGUI(notificationGO, fromPosition, notificationPosition, 0.2f);
    }

    /// <summary>
    /// Example: a first notification of height 1 sits at 4.5. A second one of height 1.2 arrives,
    /// and the first moves to 3.3 while the new one slides into the top slot.
    /// </summary>
    void PushAllNotificaiontsUp(float moveAmount) {
        foreach(CenterNotificationContainer notification in this.allCenterNotificationContainers) {
            // Each notification's running animation is stopped before its position is shifted.
            Utils.StopAnimation(notification.gameObject, true);

            Vector3 currentPos = notification.transform.localPosition;
            currentPos.y -= moveAmount;
            notification.transform.localPosition = currentPos;
        }
    }

	#region Fairy notification Methods
	
	// Creates a fairy notification, plus a timer notification when the bonus has a duration
	public void CreateFairyNotification(FairyBonusInfo fairyInfo){

		// A null info creates nothing. These notifications are not parented or positioned here,
		// and they are tracked only when the prefab carries the script.
		if(fairyInfo != null){
			GameObject notification = (GameObject)Instantiate(fairyNotificationPrefab);
			if(notification != null){
                FairyNotificationScript fairyNotificationScript = notification.GetComponent<FairyNotificationScript>();
                if (fairyNotificationScript != null)
                {
                    fairyNotificationScript.InitializeNotification(fairyInfo);
                    allFairyNotifications.Add(fairyNotificationScript);
                }
			}

            // The timer notification is made only for a positive duration; zero or negative means
            // the bonus has no countdown.
            if (fairyInfo.duration > 0)
            {
                GameObject timerNotification = (GameObject)Instantiate(fairyTimerNotificationPrefab);
                if (timerNotification != null)
                {
                    FairyTimerNotificationScript fairyTimerNotificationScript = timerNotification.GetComponent<FairyTimerNotificationScript>();
                    if (fairyTimerNotificationScript != null)
                    {
                        fairyTimerNotificationScript.InitializeNotification(fairyInfo);
                        allFairyTimeNotifications.Add(fairyTimerNotificationScript);
                    }

                }
            }
		}
		
    }

    /// <summary>
    /// Removal from the list happens only if the notification is in it, but the GameObject is
    /// destroyed either way.
    /// </summary>
    public void DestroyFairyNotification(FairyNotificationScript notificaiton)
    {
        if (allFairyNotifications.Contains(notificaiton))
        {
            allFairyNotifications.Remove(notificaiton);
        }
        Destroy(notificaiton.gameObject);
    }

    /// <summary>
    /// Same as DestroyFairyNotification, for the timer list.
    /// </summary>
    public void DestroyFairyTimeNotification(FairyTimerNotificationScript notificaiton)
    {
        if (allFairyTimeNotifications.Contains(notificaiton))
        {
            allFairyTimeNotifications.Remove(notificaiton);
        }
        Destroy(notificaiton.gameObject);
    }


    #endregion


}
