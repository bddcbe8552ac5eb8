// Stand-in for UnityEngine.SphereCollider: keeps its centre and radius; bounds follow from them and the transform.
namespace UnityEngine
{
	public class SphereCollider : Collider
	{
		public SphereCollider()
		{
			radius = 0.5f;
			center = Vector3.zero;
		}

		public Vector3 center { get; set; }
		public float radius { get; set; }

		internal override Bounds LocalBounds()
		{
			float d = radius * 2f;
			return new Bounds(center, new Vector3(d, d, d));
		}
	}
}
