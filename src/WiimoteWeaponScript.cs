using UnityEngine;

/// <summary>
/// Wiimote weapon script.
/// </summary>
public class WiimoteWeaponScript : MeleeWeaponScript {

	/// <summary>
	/// The cable line connecting the wiimote and the nunchuck
	/// </summary>
	public LineRenderer cableLine;
	/// <summary>
	/// The transforms of where the line should attach to the wiimote and
	/// nunchuck
	/// </summary>
	public Transform[] wireAttachPositions;
	/// <summary>
	/// The number of line attach positions
	/// </summary>
	private int numPositions;
	/// <summary>
	/// The wiimote rigidbody.
	/// </summary>
	public Rigidbody wiimoteRigidbody;
	/// <summary>
	/// This is the original weapon rigidbody constraint
	/// </summary>
	protected RigidbodyConstraints weaponConstraints;

	/// <summary>
	/// Get the number of wire attachment positions
	/// </summary>
	protected override void Awake() {
		base.Awake();
		numPositions = wireAttachPositions.Length;
		// The rigidbody's constraints are captured once here so dragging can add a Z-rotation
		// freeze and later restore exactly these.
		weaponConstraints = wiimoteRigidbody.constraints;
	}

	/// <summary>
	/// Update the wire positions every frame
	/// </summary>
	protected override void Update() {
		base.Update();

		// The cable line must have at least numPositions points set. Otherwise SetPosition goes
		// out of range.
		for (int i = 0; i < numPositions; i++) {
			cableLine.SetPosition(i, wireAttachPositions[i].position);
		}
	}

	/// <summary>
	/// Calls the receiving end collision so the nunchuck can receive collisions
	/// too
	/// </summary>
	/// <param name="collision">Collision.</param>
	public void NunchuckCollisionEnter(Collision collision) {
		OnCollisionEnter(collision);
	}

	/// <summary>
	/// When the player drags the wiimote, freeze the z rotation
	/// </summary>
	protected override void OnDragBegan() {
		base.OnDragBegan();
		// Z rotation is frozen while dragging so the physics engine does not spin the wiimote,
		// while OnDragMove eases its rotation towards upright.
		wiimoteRigidbody.constraints = weaponConstraints | RigidbodyConstraints.FreezeRotationZ;
	}
	
	/// <summary>
	/// When the player moves the wiimote, adjust its rotation so it tends 
	/// towards 0 degrees on the z axis
	/// </summary>
	protected override void OnDragMove() {
		base.OnDragMove();
		// The lerp factor is deltaTime × correctionSpeed. For example, 0.016 × 10 closes about 16%
		// of the remaining angle each frame.
		wiimoteRigidbody.rotation = Quaternion.Lerp(wiimoteRigidbody.rotation, Quaternion.identity, 
		                                            Time.deltaTime * correctionSpeed);
	}

	/// <summary>
	/// When the player stops dragging the weapon, reverts the constraints
	/// back
	/// </summary>
	protected override void OnDragEnded() {
		base.OnDragEnded();
		wiimoteRigidbody.constraints = weaponConstraints;
	}
	
} // WiimoteWeaponScript
