/*
 * Drives one fairy on screen: after MoveInFairy it glides from its start point to the centre over
 * enterFairyTime, then circles along a sine and cosine path while pushing a present body against
 * its motion. A tap, or the end of the circling time, sends it up off screen and destroys it; a
 * tap also hands the fairy type to the chest to drop. Propeller frames advance one step every
 * physics update.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class FairyScript : MonoBehaviour {
    
    private bool fairyCircling = false;
    private bool canTouch;
    public TouchableObject fairyButton;
    public FairyChestScript chestObject;
    public GameObject[] topPropeller;
    public GameObject[] sidePropeller;
    
    private float yFactor = 1f;
    public float sinYTime = 3;
    public float sinXTime = 0.5f;
    public float moveXTime = 10;
    private float yAngle = 0;
    private float xAngle = 0;
    private float xFactor;
    private float moveTimer = 0;
    private bool moveXright = false;
    private float enterFairyTime = 1.5f;
    private float removeFairyTime = 20f;
    private Vector3 fromPosition;
    private Vector3 toPosition;
    private int topPropellerImage = 0;
    private int sidePropellerImage = 0;
    private float fairyHeight;
    private FairyType fairyType;

    public float presentForceMultiplier = 100;
    public Rigidbody presentBody;

	private void Start () {
        if(fairyButton) {
            fairyButton.touchEventDelegate += Touched;
        }
    }

    /// <summary>
    /// While circling, x is sin(xAngle) × xFactor and y is cos(yAngle) × yFactor + fairyHeight;
    /// with sinYTime 3 and sinXTime 0.5 the bob repeats about every 2.1 s and the side sweep about
    /// every 12.6 s.
    /// </summary>
    protected virtual void FixedUpdate () {
        if (!fairyCircling && canTouch) {
            moveTimer += Time.deltaTime;
            transform.position = Vector3.Lerp(fromPosition, toPosition, moveTimer/enterFairyTime);
            if (moveTimer > enterFairyTime) {
                fairyCircling = true;
                moveTimer = 0;
            }
        }
        if (fairyCircling) {
            yAngle += Time.deltaTime * sinYTime;
            xAngle += Time.deltaTime * sinXTime;
            
            Vector3 prevPosition = transform.position;

            float xPos = Mathf.Sin(xAngle) * xFactor;
            float yPos = Mathf.Cos(yAngle) * yFactor + fairyHeight;
                
            if (moveXright) {
                if (xPos < gameObject.transform.position.x) {
                    moveXright = false;
                }
            }
            else if (!moveXright) {
                if (xPos > gameObject.transform.position.x) {
                    moveXright = true;
                }
            }

            gameObject.transform.position = new Vector3(xPos , yPos, -0.5f);
            // The impulse points opposite to this step's movement, scaled by the step time and
            // presentForceMultiplier.
            presentBody.AddForce(new Vector3((prevPosition.x - xPos), (prevPosition.y - yPos), 0) * Time.deltaTime * presentForceMultiplier, ForceMode.Impulse);
            
        }
        // Each propeller array needs at least three frames: the index wraps 0, 1, 2 and one frame
        // is shown at a time.
        topPropeller[topPropellerImage].SetActive(false);
        topPropellerImage = (topPropellerImage + 1) % 3;
        topPropeller[topPropellerImage].SetActive(true);
        sidePropeller[sidePropellerImage].SetActive(false);
        sidePropellerImage = (sidePropellerImage + 1) % 3;
        sidePropeller[sidePropellerImage].SetActive(true);
    }

    private void Destroy() {
        if (fairyButton) {
            fairyButton.touchEventDelegate -= Touched;
        }
    }

    /// <summary>
    /// The spawn side is read from the sign of local x, and on the left both the sweep and the
    /// start point are mirrored. fairyHeight is taken from the spawn y before the move to (±10, 5).
    /// xFactor is half the view width minus 2: size 5 and aspect 0.5 give ±0.5. toPosition equals
    /// the path's first point, (0, fairyHeight + 1) at angle 0, so circling starts without a jump.
    /// </summary>
    public void MoveInFairy(FairyType fairyType) {
        fairyHeight = this.transform.position.y - 4;
        this.fairyType = fairyType;
        xFactor = Camera.main.orthographicSize * Camera.main.aspect - 2;
        Vector3 newLocal = new Vector3 (-10, 5, -0.5f);
        if (transform.localPosition.x < 0) {
            xFactor *= -1;
            newLocal.x *= -1;
            moveXright = true;
        }

        gameObject.transform.localPosition = newLocal;
        canTouch = true;
        
        if (fairyType == FairyType.Normal) {
            // Leaves after the entry time plus 20 s of circling unless tapped first; StopCircling
            // acts only if the fairy is still circling.
            StartCoroutine(StopCircling(removeFairyTime + enterFairyTime));
            fromPosition = transform.position;
            toPosition = new Vector3(0, yFactor + fairyHeight, -0.5f);
        }

    }

    private IEnumerator StopCircling(float circleTime) {
        yield return new WaitForSeconds(circleTime);
        if (fairyCircling) {
            fairyCircling = false;
            StartCoroutine(MoveOutFairy());
        }
    }

    /// <summary>
    /// Rises to just above the top edge at x = 0 over the same 1.5 s used for entry, then destroys
    /// the fairy.
    /// </summary>
    private IEnumerator MoveOutFairy() {
        fairyCircling = false;
        float cameraHeight = Camera.main.orthographicSize;
        
        Utils.MoveTo(gameObject, new Vector3(0, cameraHeight + 2, -0.5f), enterFairyTime);
        yield return new WaitForSeconds(enterFairyTime);
        Destroy(gameObject);
    }

    public void Touched (int iTouchIndex, TouchType iTouchType, Vector3 iPosition) {
        if (iTouchType == TouchType.Began) {
            SetFairyTouched();
        }
    }

     /// <summary>
     /// canTouch is cleared first, so further touches while leaving are ignored.
     /// </summary>
     private void SetFairyTouched() {
        if (canTouch) {
            Singleton<AnalyticsModel>.instance.LogFairyClicked();
            canTouch = false;

            if (chestObject != null) {
                chestObject.StartChestDrop(fairyType);
                fairyCircling = false;
            }

            StartCoroutine(MoveOutFairy());
        }

    }
}
