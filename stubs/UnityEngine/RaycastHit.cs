// Stand-in for UnityEngine.RaycastHit: what a ray cast hit (see Physics.Raycast); the struct only keeps its values.
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Vector2 textureCoord { get; set; }
		public int triangleIndex { get; set; }
		public Collider collider { get; set; }

		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }

		public Transform transform
		{
			get
			{
				Rigidbody body = rigidbody;
				if (body != null)
					return body.transform;
				if (collider != null)
					return collider.transform;
				return null;
			}
		}
	}
}
