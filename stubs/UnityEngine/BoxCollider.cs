// Stand-in for UnityEngine.BoxCollider: keeps its centre and size; bounds follow from them and the transform.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public BoxCollider()
		{
			size = Vector3.one;
			center = Vector3.zero;
		}

		public Vector3 center { get; set; }
		public Vector3 size { get; set; }

		public Vector3 extents
		{
			get { return size * 0.5f; }
			set { size = value * 2f; }
		}

		internal override Bounds LocalBounds()
		{
			return new Bounds(center, size);
		}
	}
}
