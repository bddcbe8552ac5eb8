// Stand-in for UnityEngine.Collider: a collider keeps its state (enabled, isTrigger, material) and reports world
// bounds from its shape and transform; the physics (Physics.Simulate and the queries) works on those bounds.
namespace UnityEngine
{
	public class Collider : Component
	{
		public Collider()
		{
			enabled = true;
			contactOffset = 0.01f;
		}

		public bool enabled { get; set; }
		public bool isTrigger { get; set; }
		public float contactOffset { get; set; }
		public PhysicMaterial material { get; set; }

		public PhysicMaterial sharedMaterial
		{
			get { return material; }
			set { material = value; }
		}

		public Rigidbody attachedRigidbody
		{
			get { return GetComponentInParent<Rigidbody>(); }
		}

		// The shape's box in local space; a bare collider is a point at the transform.
		internal virtual Bounds LocalBounds()
		{
			return new Bounds(Vector3.zero, Vector3.zero);
		}

		public Bounds bounds
		{
			get { return WorldBounds(transform, LocalBounds()); }
		}

		// Axis-aligned box around the eight transformed corners of a local box.
		internal static Bounds WorldBounds(Transform t, Bounds local)
		{
			if (t == null)
				return local;
			Vector3 mn = local.min, mx = local.max;
			Bounds result = new Bounds(t.TransformPoint(mn), Vector3.zero);
			for (int i = 1; i < 8; i++)
			{
				Vector3 corner = new Vector3((i & 1) != 0 ? mx.x : mn.x, (i & 2) != 0 ? mx.y : mn.y, (i & 4) != 0 ? mx.z : mn.z);
				result.Encapsulate(t.TransformPoint(corner));
			}
			return result;
		}

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			return bounds.ClosestPoint(position);
		}

		public Vector3 ClosestPoint(Vector3 position)
		{
			return bounds.ClosestPoint(position);
		}

		// A ray test against this collider's bounds.
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(ray, out hitInfo, maxDistance, 0f);
		}

		// The same with the bounds grown by a radius on every side (a sphere cast).
		internal bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, float radius)
		{
			hitInfo = new RaycastHit();
			if (!enabled)
				return false;
			Bounds b = bounds;
			b.Expand(radius * 2f);
			float distance;
			if (!b.IntersectRay(ray, out distance) || distance > maxDistance)
				return false;
			Vector3 point = ray.GetPoint(distance);
			Vector3 local = point - b.center;
			Vector3 ext = b.extents;
			Vector3 normal = Vector3.zero;
			float best = -1f;
			for (int i = 0; i < 3; i++)
			{
				float e = ext[i] > 0f ? System.Math.Abs(local[i]) / ext[i] : 1f;
				if (e > best)
				{
					best = e;
					normal = Vector3.zero;
					normal[i] = local[i] >= 0f ? 1f : -1f;
				}
			}
			hitInfo.point = point;
			hitInfo.normal = normal;
			hitInfo.distance = distance;
			hitInfo.collider = this;
			return true;
		}
	}
}
