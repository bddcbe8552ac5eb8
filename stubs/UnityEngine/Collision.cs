// Stand-in for UnityEngine.Collision and ContactPoint: the details handed to OnCollision* messages
// (Physics.Simulate fills them in).
namespace UnityEngine
{
	public class Collision
	{
		public Collision()
		{
			contacts = new ContactPoint[0];
		}

		/// <summary>
		/// These are settable here, while in Unity the properties of Collision are read-only.
		/// </summary>
		public Collider collider { get; set; }
		public ContactPoint[] contacts { get; set; }
		public Vector3 relativeVelocity { get; set; }
		public Vector3 impulse { get; set; }

		public Rigidbody rigidbody
		{
			get { return collider != null ? collider.attachedRigidbody : null; }
		}

		public GameObject gameObject
		{
			get
			{
				Rigidbody body = rigidbody;
				if (body != null)
					return body.gameObject;
				return collider != null ? collider.gameObject : null;
			}
		}

		public Transform transform
		{
			get
			{
				Rigidbody body = rigidbody;
				if (body != null)
					return body.transform;
				return collider != null ? collider.transform : null;
			}
		}
	}

	public struct ContactPoint
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public Collider thisCollider { get; set; }
		public Collider otherCollider { get; set; }
		public float separation { get; set; }
	}
}
