/*
 * Shows a HUD countdown badge for a timed fairy bonus: it slides in from y = 8 to a stacked slot,
 * polls FairyController every half second for the time left, and when it runs out fades and asks
 * NotificationModel to destroy it. Slots are found the same way as for the pop-up notification,
 * but with a 1-unit gap and the first slot at y = 4.
 */
using UnityEngine;
using System.Collections;
using System;

public class FairyTimerNotificationScript : MonoBehaviour {
    public tk2dTextMesh fairyText;
    public tk2dSprite fairyIcon;
    public GameObject fairyNotificationBG;

    private FairyBonusInfo fairyInfo;

    private float yDistance = 1f;
    Vector3 notificationPosition = new Vector3(0f, 96f, -1f);


    public void InitializeNotification(FairyBonusInfo fairyInfo) {
        if (fairyInfo == null) {
            Destroy(gameObject);
            return;
        }
        this.fairyInfo = fairyInfo;
        FairyBonusID fairyBonusID = fairyInfo.fairyBonusID;

        // The first label update comes after 0.5 s, so until then the text stays unchanged.
        StartCoroutine(UpdateTimer());


        if (fairyBonusID == FairyBonusID.DiamondsPlus) {
            fairyIcon.SetSprite("fairyIconDiamonds");
        }
        else {
            fairyIcon.SetSprite("fairyIcon" + fairyBonusID.ToString());
        }

        transform.parent = Singleton<HUD>.instance.transform;
        float yPosition = 4;

        yPosition = GetYPosition(yPosition);

        transform.localPosition = new Vector3(0f, 8, notificationPosition.z);
        // The badge starts at y = 8 and is carried to its computed slot over 1 s.
        Utils.MoveTo(this.gameObject, new Vector3(0f, yPosition, notificationPosition.z), 1f);
       
    }

    /// <summary>
    /// A clash means an exactly equal local y. A timed bonus takes the slot and pushes the occupant
    /// 1 lower; any other steps down. Example: badges at 4 and 3 leave a zero-duration one at 2.
    /// </summary>
    private float GetYPosition(float yPosition) {
        System.Collections.Generic.List<FairyTimerNotificationScript> allNotifications = Singleton<NotificationModel>.instance.allFairyTimeNotifications;
        if (allNotifications != null) {
            foreach(FairyTimerNotificationScript fairyNotification in allNotifications) {
                if (fairyNotification != null && fairyNotification != this) {
                    if (fairyNotification.transform.localPosition.y == yPosition) {
                        if (this.fairyInfo.duration > 0) {
                            MoveNotification(fairyNotification.gameObject, yPosition);
                            return yPosition;
                        }
                        else {
                            return GetYPosition(yPosition - yDistance);
                        }
                    }
                }
            }
        }
        return yPosition;
    }

    private void MoveNotification(GameObject otherNotification, float yPosition) {
        float newYPosition = -1;

        newYPosition = yPosition - yDistance;
        newYPosition = GetYPosition(newYPosition);

        Vector3 newPosition = new Vector3(otherNotification.transform.localPosition.x, newYPosition, otherNotification.transform.localPosition.z);
        Utils.MoveTo(otherNotification, newPosition, 0.2f);
    }

    /// <summary>
    /// Each pass starts the next, so polling continues until GetActivePowerUpTime returns zero,
    /// then the badge shows "00 s" and fades. Seconds are truncated, so 12.8 s shows "12 s".
    /// </summary>
    private IEnumerator UpdateTimer() {
        yield return new WaitForSeconds(0.5f);
        TimeSpan timer = Singleton<FairyController>.instance.GetActivePowerUpTime(fairyInfo.fairyBonusID);

        if (timer <= TimeSpan.Zero) {
            fairyText.text = "00 s";
            StartCoroutine(FadeNow());
        }
        else {
            if (timer.TotalSeconds < 10) {
                fairyText.text = ((int)timer.TotalSeconds).ToString() + " s";
            }
            else {
                fairyText.text = ((int)timer.TotalSeconds).ToString() + " s";
            }

            StartCoroutine(UpdateTimer());
        }

    }



    /// <summary>
    /// Icon, text and background fade together, and destruction goes to NotificationModel after the
    /// 2 s fade.
    /// </summary>
    private IEnumerator FadeNow() {
        Utils.FadeTo(fairyIcon.gameObject, 0f, 2f);
        Utils.FadeTo(fairyText.gameObject, 0f, 2f);

        Utils.FadeTo(fairyNotificationBG, 0f, 2f);

        yield return new WaitForSeconds(2f);
        Singleton<NotificationModel>.instance.DestroyFairyTimeNotification(this);

    }

}
