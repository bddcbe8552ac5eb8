/*
 * Moves a falling meme along a vector set by the spawner, while tilting back and forth with a
 * random size and speed; it extends DankMemesTriggerWeapon.
 */
using UnityEngine;
using System.Collections;

public class DankMemesRainWeaponScript : DankMemesTriggerWeapon {
    /// <summary>
    /// Zero until SetMovementVector is called, so the object stays put until then.
    /// </summary>
    private Vector3 movementVector = Vector3.zero;
    private float movementSpeed = 10f;

    void Start() {
        // Random tilt of up to ±35° at a rate of 0.5 to 2. At rate 2, one full cycle takes 0.2 s.
        StartCoroutine(Wobble(Random.Range(-35.0f, 35.0f), Random.Range(0.5f, 2.0f)));
    }

    public void SetMovementVector(Vector3 newVector) {
        movementVector = newVector;
    }

    // Update is called once per frame
    void Update() {
        // Moves movementSpeed units per second scaled by the vector's length; a unit vector gives
        // 10 per second.
        transform.position += Time.deltaTime * movementSpeed * movementVector;
    }

    /// <summary>
    /// Same three-phase swing as the air horn: 0 to +amount, to -amount, back to 0.
    /// </summary>
    private IEnumerator Wobble(float wobbleAmount, float wobbleSpeed) {
        Vector3 startRotation = transform.rotation.eulerAngles;

        float wobbleTime = 0.1f;
        float wobbleTimer = 0.0f;
        
        while (wobbleTimer < wobbleTime) {
            float percent = wobbleTimer / wobbleTime;
            transform.rotation = Quaternion.Euler(startRotation + (percent * wobbleAmount * Vector3.forward));
            wobbleTimer += wobbleSpeed * Time.deltaTime;
            yield return null;
        }

        wobbleTimer = wobbleTime;
        while (wobbleTimer > -wobbleTime) {
            float percent = wobbleTimer / wobbleTime;
            transform.rotation = Quaternion.Euler(startRotation + (percent * wobbleAmount * Vector3.forward));
            wobbleTimer -= wobbleSpeed * Time.deltaTime;
            yield return null;
        }
        
        wobbleTimer = -wobbleTime;
        while (wobbleTimer < 0.0f) {
            float percent = wobbleTimer / wobbleTime;
            transform.rotation = Quaternion.Euler(startRotation + (percent * wobbleAmount * Vector3.forward));
            wobbleTimer += wobbleSpeed * Time.deltaTime;
            yield return null;
        }
        // Each finished cycle chains a new coroutine.
        StartCoroutine(Wobble(wobbleAmount, wobbleSpeed));
    }
}
