/*
 * Moves a missile across the screen in a straight line at constant velocity. On initialisation it
 * picks a mostly horizontal direction, moves itself to the screen edge it starts from and faces
 * along its path. Update then advances it every frame and destroys it once it passes the far edge.
 */
using UnityEngine;

public class SlowMissileWeaponScript : WeaponScript {
    Vector3 moveDirection;
    float verticalCutoff = -2f;
    float horizontalMin = 4f;
    float horizontalMax = 5f;

    float verticalMin = 0.1f;
    float verticalMax = 0.4f;

    float offScreenPos = 11f;

    public override void InitWeapon(int weaponLevel) {
        base.InitWeapon(weaponLevel);
        // This value is always replaced below.
        moveDirection = Random.insideUnitCircle;

        // Left-to-right and right-to-left have even odds. Below y = -2 the missile drifts upward,
        // otherwise downward, with a horizontal speed of 4 to 5 and a vertical speed of 0.1 to 0.4
        // units per second.
        if(Random.value < 0.5f) {
            if(transform.position.y < verticalCutoff) {
                moveDirection = new Vector3(Random.Range(horizontalMin, horizontalMax), Random.Range(verticalMin, verticalMax), 0f);
            }
            else {
                moveDirection = new Vector3(Random.Range(horizontalMin, horizontalMax), -Random.Range(verticalMin, verticalMax), 0f);
            }
        }
        else {
            if(transform.position.y < verticalCutoff) {
                moveDirection = new Vector3(-Random.Range(horizontalMin, horizontalMax), Random.Range(verticalMin, verticalMax), 0f);
            }
            else {
                moveDirection = new Vector3(-Random.Range(horizontalMin, horizontalMax), -Random.Range(verticalMin, verticalMax), 0f);
            }

        }

        if(moveDirection.x > 0) {
            // Moves to x = -11 and shifts y against the vertical drift by t times that drift. Here
            // t is the distance from the spawn x to x = 11 divided by the horizontal speed; for
            // example, spawn x 3 at speed 4 gives t = 2.
            float diff = offScreenPos - transform.position.x;
            float t = Mathf.Abs(diff / moveDirection.x);
            transform.position = new Vector3(-offScreenPos, transform.position.y + t * -moveDirection.y, transform.position.z);
        }
        else {
            // This is the mirror case: the missile starts at x = 11, and the same t is used to
            // shift y.
            float diff = offScreenPos - transform.position.x;
            float t = Mathf.Abs(diff / moveDirection.x);
            transform.position = new Vector3(offScreenPos, transform.position.y + t * -moveDirection.y, transform.position.z);
        }

        Quaternion quat = Quaternion.LookRotation(moveDirection, Vector3.back);
        // Zeroing x and y leaves only the z and w components, so the missile turns in the screen
        // plane only.
        quat.x = 0;
        quat.y = 0;

        transform.rotation = quat;
    }

    protected override void Update() {
        base.Update();

        // moveDirection is a velocity in units per second, not a unit vector.
        transform.position += Time.deltaTime * moveDirection;

        // Only the edge in the direction of travel is checked, so a missile placed at its starting
        // edge is not destroyed at once.
        if(moveDirection.x > 0) {
            if(transform.position.x > offScreenPos) {
                DestroyWeapon();
            }
        }
        else if(transform.position.x < -offScreenPos) {
            DestroyWeapon();
        }

    }
}
