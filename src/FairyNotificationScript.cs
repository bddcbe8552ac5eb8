/*
 * Shows a HUD pop-up for a granted fairy bonus: it sets the label and icon, finds a slot clear of
 * the other fairy notifications, scales in, and after four seconds fades and asks
 * NotificationModel to destroy it. Slots are found by comparing the other notifications' local y
 * values and either pushing an occupant down or taking the next slot lower.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class FairyNotificationScript : MonoBehaviour {
    public tk2dTextMesh fairyText;
    public tk2dSprite fairyIcon;
    public GameObject fairyNotificationBG;
    public GameObject fairyNotificationGlow;
    /// <summary>
    /// Label kept so UpdateTimer can append the remaining seconds.
    /// </summary>
    private string fairyBonus;

    private FairyBonusInfo fairyInfo;

    private float yDistance = 2f;
    Vector3 notificationPosition = new Vector3(0f, 96f, -1f);


    /// <summary>
    /// Destroys itself on null input. The first slot is 2 above the bottom of the HUD camera view:
    /// an orthographic size of 10 gives y = -8. It starts at half height and scales to full over
    /// 0.3 s.
    /// </summary>
    public void InitializeNotification(FairyBonusInfo fairyInfo) {
        if (fairyInfo == null) {
            Destroy(gameObject);
            return;
        }
        this.fairyInfo = fairyInfo;
        
        FairyBonusID fairyBonusID = fairyInfo.fairyBonusID;

        LocalizationModel localizationModel =  Singleton<LocalizationModel>.instance;

        fairyBonus = Singleton<FairyController>.instance.GetFairyBonusString(this.fairyInfo);           

        localizationModel.SetFont(fairyText, false);
        fairyText.text = fairyBonus;
        StartCoroutine(FadeSoon());

        // DiamondsPlus shares the Diamonds icon; other IDs use a sprite named after the enum
        // value.
        if (fairyBonusID == FairyBonusID.DiamondsPlus) {
            fairyIcon.SetSprite("fairyIconDiamonds");
        }
        else {
            fairyIcon.SetSprite("fairyIcon" + fairyBonusID.ToString());
        }

        transform.parent = Singleton<HUD>.instance.transform;
        float yPosition = -Singleton<HUD>.instance.hudCamera.orthographicSize + 2;

        yPosition = GetYPosition(yPosition);

        transform.localPosition = new Vector3(0f, yPosition, notificationPosition.z);
        transform.localScale = new Vector3(1, .5f, 1);
        Utils.ScaleTo(this.gameObject, Vector3.one, 0.3f);
    }

    /// <summary>
    /// A clash means an exactly equal local y. A bonus with a positive duration keeps the slot and
    /// pushes the occupant down; any other tries the slot yDistance lower. Example: with one
    /// notification at -8, a new instant bonus lands at -10.
    /// </summary>
    private float GetYPosition(float yPosition) {
        List<FairyNotificationScript> allNotifications = Singleton<NotificationModel>.instance.allFairyNotifications;
        if (allNotifications != null) {
            foreach(FairyNotificationScript fairyNotification in allNotifications) {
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

    /// <summary>
    /// The pushed notification finds its new slot by the same search, which can push a further one
    /// down in turn; MoveTo then animates it there over 0.2 s.
    /// </summary>
    private void MoveNotification(GameObject otherNotification, float yPosition) {
        float newYPosition = -1;

        newYPosition = yPosition - yDistance;
        newYPosition = GetYPosition(newYPosition);

        Vector3 newPosition = new Vector3(otherNotification.transform.localPosition.x, newYPosition, otherNotification.transform.localPosition.z);
        Utils.MoveTo(otherNotification, newPosition, 0.2f);
    }

    /// <summary>
    /// Each pass rewrites the label as the bonus text plus whole seconds left, zero-padded below 10
    /// (9.7 s shows ": 09"), then starts the next pass, and fades out once the time is zero.
    /// </summary>
    private IEnumerator UpdateTimer() {
        yield return new WaitForSeconds(0.5f);
        TimeSpan timer = Singleton<FairyController>.instance.GetActivePowerUpTime(fairyInfo.fairyBonusID);

        if (timer <= TimeSpan.Zero) {
            fairyText.text = fairyBonus + ": 00";
            StartCoroutine(FadeNow());
        }
        else {
            if (timer.TotalSeconds < 10) {
                fairyText.text = fairyBonus + ": 0" + ((int)timer.TotalSeconds).ToString();
            }
            else {
                fairyText.text = fairyBonus + ": " + ((int)timer.TotalSeconds).ToString();
            }
        
            StartCoroutine(UpdateTimer());
        }

    }

    /// <summary>
    /// Destruction waits the same 2 s as the fade so the fade finishes first.
    /// </summary>
    private IEnumerator FadeSoon() {
        yield return new WaitForSeconds(4f);

        Utils.FadeTo(fairyText.gameObject, 0f, 2f);
        Utils.FadeTo(fairyIcon.gameObject, 0f, 2f);
        Utils.FadeTo(fairyNotificationBG, 0f, 2f);
        Utils.FadeTo(fairyNotificationGlow, 0f, 2f);

        yield return new WaitForSeconds(2f);
        Singleton<NotificationModel>.instance.DestroyFairyNotification(this);
    }

    private IEnumerator FadeNow() {
        Utils.FadeTo(fairyIcon.gameObject, 0f, 2f);
        Utils.FadeTo(fairyText.gameObject, 0f, 2f);



        yield return new WaitForSeconds(2f);
        Singleton<NotificationModel>.instance.DestroyFairyNotification(this);

    }

}
