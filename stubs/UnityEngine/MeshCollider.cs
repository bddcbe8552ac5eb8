// Stand-in for UnityEngine.MeshCollider: keeps its mesh and flags; bounds are the mesh's bounds through the transform.
namespace UnityEngine
{
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
		public bool convex { get; set; }

		internal override Bounds LocalBounds()
		{
			if (sharedMesh != null)
				return sharedMesh.bounds;
			return base.LocalBounds();
		}
	}
}
