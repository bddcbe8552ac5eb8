// Stand-in for UnityEngine.CapsuleCollider: keeps centre, radius, height and direction (0 = x, 1 = y, 2 = z);
// bounds follow from them and the transform.
namespace UnityEngine
{
	public class CapsuleCollider : Collider
	{
		public CapsuleCollider()
		{
			center = Vector3.zero;
			radius = 0.5f;
			height = 2f;
			direction = 1;
		}

		public Vector3 center { get; set; }
		public float radius { get; set; }
		public float height { get; set; }
		public int direction { get; set; }

		internal override Bounds LocalBounds()
		{
			float d = radius * 2f;
			Vector3 size = new Vector3(d, d, d);
			int axis = direction >= 0 && direction <= 2 ? direction : 1;
			size[axis] = System.Math.Max(height, d);
			return new Bounds(center, size);
		}
	}
}
