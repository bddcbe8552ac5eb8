/*
 * Animates a weapon-throwing native. It idles starting from a random frame, and a throw plays
 * ThrowStart then ThrowEnd, launching a weapon when ThrowStart completes. When ThrowEnd or Angry
 * completes, the native throws again with an 80% chance if the master allows throwing; otherwise
 * it replays Angry, keeping the cycle going.
 */
using UnityEngine;

public class RuinsNativeScript : MonoBehaviour {
    public GameObject weaponPrefab;
    public LWFSprite nativeLWF;
    public bool flip;
    public RuinsNativeMasterScript nativeMaster;
    public float launchForce = 100f;

    private void Start() {
        PlayIdleAnimation();
        // flip negates the sprite's x scale here and mirrors the launch direction and rotation in
        // CreateWeapon.
        if (flip) {
            Vector3 flippedScale = nativeLWF.gameObject.transform.localScale;
            flippedScale.x *= -1;

            nativeLWF.gameObject.transform.localScale = flippedScale;
        }

        nativeLWF.animationCompleteDelegate += AnimationCompleteHelper;
    }

    public void StartThrowWeapon() {
        nativeLWF.PlayAnimation("ThrowStart", LWFAnimationClipType.PlayOnce);
        AudioController.instance.PlayUISound(SoundEnum.ArrowLaunch);
        nativeLWF.QueueAnimation("ThrowEnd", LWFAnimationClipType.PlayOnce);
    }

    private WeaponScript CreateWeapon() {
        // Spawns at the native's x and y but at z 0.1, rotated 225 degrees about z (135 when
        // flipped).
        var newWeapon = Instantiate(weaponPrefab, new Vector3(transform.position.x, transform.position.y, 0.1f), Quaternion.Euler(0, 0, 225));
        newWeapon.SetActive(true);
        WeaponScript ws = null;
        if(newWeapon != null) {
            ws = newWeapon.GetComponent<WeaponScript>();
            if(ws != null) {
                ws.InitWeapon(0);
                Singleton<WeaponController>.instance.RegisterWeapon(newWeapon);
                ws.transform.parent = null;

                // Velocity is (0.5, -0.5) times launchForce, diagonally down-right (down-left when
                // flipped); VelocityChange ignores mass, so launchForce 100 adds (50, -50, 0).
                var launchDir = new Vector3(0.5f, -0.5f, 0);

                if (flip) {
                    launchDir.x *= -1;
                    newWeapon.transform.rotation = Quaternion.Euler(0, 0, 135);
                }
                var rigidBody = ws.GetComponent<Rigidbody>();
                if(rigidBody != null) {
                    var force = launchDir*launchForce;
                    rigidBody.AddForce(force, ForceMode.VelocityChange);
                }
            }
            else {
                Debug.LogError("Unable to find WeaponScript in <" + newWeapon + ">");
            }
        }
        return ws;
    }

    public void StartAngryNative() {
        nativeLWF.PlayAnimation("Angry", LWFAnimationClipType.PlayOnce);
    }

    public void EndAngryNative() {
        PlayIdleAnimation();
    }

    private void PlayIdleAnimation() {
        // Integer range 1 to 179; endFrame is 190 minus the start, so start 50 gives 140 and start
        // 179 gives 11, after which Idle loops.
        var startFrame = Random.Range(1, 180);
        var endFrame = 191 - startFrame - 1;
        nativeLWF.PlayClipOnce(startFrame, endFrame);
        nativeLWF.QueueAnimation("Idle", LWFAnimationClipType.Loop);
    }

    public void AnimationCompleteHelper(string animationName) {
        if(animationName == "ThrowStart") {
            var weaponScript = CreateWeapon();
        }
        else if(animationName == "ThrowEnd") {
            // Random.value below 0.8 gives an 80% chance to throw again.
            if (nativeMaster.canThrow && Random.value < 0.8f) {
                StartThrowWeapon();
            }
            else {
                nativeLWF.PlayAnimation("Angry", LWFAnimationClipType.PlayOnce);
            }
        }
        else if(animationName == "Angry") {
            if (nativeMaster.canThrow && Random.value < 0.8f) {
                StartThrowWeapon();
            }
            else {
                nativeLWF.PlayAnimation("Angry", LWFAnimationClipType.PlayOnce);
            }
        }
    }
}
