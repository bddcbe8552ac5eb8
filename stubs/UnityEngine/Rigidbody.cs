// Stand-in for UnityEngine.Rigidbody: the body keeps its state (velocity, mass, constraints, ...); forces change the
// velocity they would give at once; each fixed step moves a non-kinematic body by its velocity (Move), and
// position/rotation go to the transform.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		Vector3 m_Velocity;
		Vector3 m_AngularVelocity;
		bool m_Sleeping;

		public Rigidbody()
		{
			mass = 1f;
			drag = 0f;
			angularDrag = 0.05f;
			useGravity = true;
			isKinematic = false;
			detectCollisions = true;
			maxAngularVelocity = 7f;
			maxDepenetrationVelocity = float.PositiveInfinity;
			sleepThreshold = 0.005f;
			solverIterations = 6;
			constraints = RigidbodyConstraints.None;
			interpolation = RigidbodyInterpolation.None;
			collisionDetectionMode = CollisionDetectionMode.Discrete;
			inertiaTensor = Vector3.one;
			inertiaTensorRotation = Quaternion.identity;
		}

		public Vector3 velocity
		{
			get { return m_Velocity; }
			set { m_Velocity = value; m_Sleeping = false; }
		}

		public Vector3 angularVelocity
		{
			get { return m_AngularVelocity; }
			set { m_AngularVelocity = value; m_Sleeping = false; }
		}

		public float mass { get; set; }
		public float drag { get; set; }
		public float angularDrag { get; set; }
		public bool useGravity { get; set; }
		public bool isKinematic { get; set; }
		public bool detectCollisions { get; set; }
		public float maxAngularVelocity { get; set; }
		public float maxDepenetrationVelocity { get; set; }
		public float sleepThreshold { get; set; }
		public int solverIterations { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		public RigidbodyInterpolation interpolation { get; set; }
		public CollisionDetectionMode collisionDetectionMode { get; set; }
		public Vector3 centerOfMass { get; set; }
		public Vector3 inertiaTensor { get; set; }
		public Quaternion inertiaTensorRotation { get; set; }

		public Vector3 worldCenterOfMass
		{
			get { return transform.TransformPoint(centerOfMass); }
		}

		public bool freezeRotation
		{
			get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
			set
			{
				if (value)
					constraints |= RigidbodyConstraints.FreezeRotation;
				else
					constraints &= ~RigidbodyConstraints.FreezeRotation;
			}
		}

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Quaternion rotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		/// <summary>
		/// Sets the transform at once; Unity moves the body during the next physics step.
		/// </summary>
		public void MovePosition(Vector3 position) { transform.position = position; }
		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }

		// The fixed step: gravity and drag reach the velocity, frozen axes keep none, and the transform moves by it.
		internal void Move(float dt)
		{
			// No collisions are resolved, and angularVelocity never turns the transform; in Unity
			// the physics engine does both.
			if (isKinematic)
				return;
			Vector3 v = m_Velocity;
			if (useGravity)
				v += Physics.gravity * dt;
			if (drag > 0f)
				v *= Mathf.Clamp01(1f - drag * dt);
			for (int i = 0; i < 3; i++)
			{
				if (((int)constraints & (2 << i)) != 0)
					v[i] = 0f;
			}
			m_Velocity = v;
			transform.position += v * dt;
		}

		/// <summary>
		/// Only this call sets the sleep flag; Unity also puts a body to sleep once its energy
		/// stays under sleepThreshold.
		/// </summary>
		public void Sleep() { m_Sleeping = true; m_Velocity = Vector3.zero; m_AngularVelocity = Vector3.zero; }
		public void WakeUp() { m_Sleeping = false; }
		public bool IsSleeping() { return m_Sleeping; }

		// The change of velocity a force gives in one physics step.
		Vector3 DeltaV(Vector3 force, ForceMode mode)
		{
			float m = mass > 0f ? mass : 1f;
			switch (mode)
			{
				case ForceMode.Force: return force * (Time.fixedDeltaTime / m);
				case ForceMode.Acceleration: return force * Time.fixedDeltaTime;
				case ForceMode.Impulse: return force / m;
				default: return force;
			}
		}

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic)
				return;
			velocity = m_Velocity + DeltaV(force, mode);
		}

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }
		public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }

		public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.rotation * force, mode); }
		public void AddRelativeForce(Vector3 force) { AddRelativeForce(force, ForceMode.Force); }
		public void AddRelativeForce(float x, float y, float z) { AddRelativeForce(new Vector3(x, y, z), ForceMode.Force); }
		public void AddRelativeForce(float x, float y, float z, ForceMode mode) { AddRelativeForce(new Vector3(x, y, z), mode); }

		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			if (isKinematic)
				return;
			// Torque changes angular velocity as a force changes velocity, divided by mass only
			// and never clamped to maxAngularVelocity; Unity uses the inertia tensor and clamps.
			angularVelocity = m_AngularVelocity + DeltaV(torque, mode);
		}

		public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }
		public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z), ForceMode.Force); }
		public void AddTorque(float x, float y, float z, ForceMode mode) { AddTorque(new Vector3(x, y, z), mode); }

		public void AddRelativeTorque(Vector3 torque, ForceMode mode) { AddTorque(transform.rotation * torque, mode); }
		public void AddRelativeTorque(Vector3 torque) { AddRelativeTorque(torque, ForceMode.Force); }
		public void AddRelativeTorque(float x, float y, float z) { AddRelativeTorque(new Vector3(x, y, z), ForceMode.Force); }
		public void AddRelativeTorque(float x, float y, float z, ForceMode mode) { AddRelativeTorque(new Vector3(x, y, z), mode); }

		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
		{
			if (isKinematic)
				return;
			AddForce(force, mode);
			Vector3 arm = position - transform.TransformPoint(centerOfMass);
			AddTorque(Vector3.Cross(arm, force), mode);
		}

		public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForceAtPosition(force, position, ForceMode.Force); }

		// Pushes away from the explosion centre, weaker with distance, none outside the radius.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			if (isKinematic)
				return;
			Vector3 center = transform.position;
			Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
			Vector3 dir = center - from;
			float dist = (center - explosionPosition).magnitude;
			if (explosionRadius > 0f && dist > explosionRadius)
				return;
			float scale = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
			if (dir.sqrMagnitude < 1E-10f)
				dir = Vector3.up;
			AddForce(dir.normalized * (explosionForce * scale), mode);
		}

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			AddExplosionForce(explosionForce, explosionPosition, explosionRadius, upwardsModifier, ForceMode.Force);
		}

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			AddExplosionForce(explosionForce, explosionPosition, explosionRadius, 0f, ForceMode.Force);
		}

		public Vector3 GetPointVelocity(Vector3 worldPoint)
		{
			return m_Velocity + Vector3.Cross(m_AngularVelocity, worldPoint - transform.TransformPoint(centerOfMass));
		}

		public Vector3 GetRelativePointVelocity(Vector3 relativePoint)
		{
			return GetPointVelocity(transform.TransformPoint(relativePoint));
		}

		public void ResetCenterOfMass() { centerOfMass = Vector3.zero; }
		public void ResetInertiaTensor() { inertiaTensor = Vector3.one; inertiaTensorRotation = Quaternion.identity; }

		/// <summary>
		/// Empty, so mass is left unchanged; Unity recomputes mass from the density and the
		/// colliders' volume.
		/// </summary>
		public void SetDensity(float density) { }

		// No other colliders exist to sweep against: nothing is hit.
		public bool SweepTest(Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public bool SweepTest(Vector3 direction, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public RaycastHit[] SweepTestAll(Vector3 direction, float maxDistance) { return new RaycastHit[0]; }
		public RaycastHit[] SweepTestAll(Vector3 direction) { return new RaycastHit[0]; }
	}
}
