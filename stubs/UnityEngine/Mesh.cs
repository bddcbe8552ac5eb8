// Stand-in for UnityEngine.Mesh and MeshFilter: a mesh keeps its vertex data; bounds are computed from the
// vertices. MeshFilter.mesh gives the filter its own copy the first time, as the engine does.
namespace UnityEngine
{
	public class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];

		public Vector3[] vertices
		{
			get { return (Vector3[])m_Vertices.Clone(); }
			set
			{
				m_Vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0];
				RecalculateBounds();
			}
		}

		public int[] triangles { get; set; } = new int[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Vector2[] uv2 { get; set; } = new Vector2[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector4[] tangents { get; set; } = new Vector4[0];
		public Color[] colors { get; set; } = new Color[0];
		public Color32[] colors32 { get; set; } = new Color32[0];
		public Bounds bounds { get; set; }
		public int subMeshCount { get; set; } = 1;

		public int vertexCount { get { return m_Vertices.Length; } }

		public void Clear()
		{
			m_Vertices = new Vector3[0];
			triangles = new int[0];
			uv = new Vector2[0];
			uv2 = new Vector2[0];
			normals = new Vector3[0];
			tangents = new Vector4[0];
			colors = new Color[0];
			colors32 = new Color32[0];
			bounds = new Bounds();
		}

		public void Clear(bool keepVertexLayout) { Clear(); }

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0)
			{
				bounds = new Bounds();
				return;
			}
			Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
			for (int i = 1; i < m_Vertices.Length; i++)
				b.Encapsulate(m_Vertices[i]);
			bounds = b;
		}

		/// <summary>
		/// Empty body: normals stay as they were set in this stub, while Unity recomputes them from
		/// the triangles and vertices.
		/// </summary>
		public void RecalculateNormals() { }
		public void MarkDynamic() { }
		public void Optimize() { }

		/// <summary>
		/// Both methods ignore the submesh argument and read or replace the whole triangle list in
		/// this stub, unlike Unity, which keeps separate index lists per submesh and leaves
		/// subMeshCount to the caller.
		/// </summary>
		public int[] GetTriangles(int submesh) { return (int[])triangles.Clone(); }
		public void SetTriangles(int[] triangles, int submesh) { this.triangles = triangles != null ? (int[])triangles.Clone() : new int[0]; }

		internal Mesh Copy()
		{
			Mesh m = new Mesh();
			m.name = name;
			m.m_Vertices = (Vector3[])m_Vertices.Clone();
			m.triangles = (int[])triangles.Clone();
			m.uv = (Vector2[])uv.Clone();
			m.uv2 = (Vector2[])uv2.Clone();
			m.normals = (Vector3[])normals.Clone();
			m.tangents = (Vector4[])tangents.Clone();
			m.colors = (Color[])colors.Clone();
			m.colors32 = (Color32[])colors32.Clone();
			m.bounds = bounds;
			m.subMeshCount = subMeshCount;
			return m;
		}
	}

	public class MeshFilter : Component
	{
		Mesh m_Mesh;
		bool m_Instanced;

		public Mesh sharedMesh
		{
			get { return m_Mesh; }
			set { m_Mesh = value; m_Instanced = false; }
		}

		public Mesh mesh
		{
			get
			{
				if (!m_Instanced)
				{
					m_Mesh = m_Mesh != null ? m_Mesh.Copy() : new Mesh();
					m_Instanced = true;
				}
				return m_Mesh;
			}
			set { m_Mesh = value; m_Instanced = true; }
		}
	}
}
