// Stand-in for UnityEngine.Renderer and MeshRenderer / SkinnedMeshRenderer: nothing is drawn. A renderer keeps
// enabled, its materials and sorting; .material gives this renderer its own copy of the shared material the
// first time, as the engine does; bounds are the mesh's bounds (MeshFilter or skinned mesh) through the transform.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] m_Materials = new Material[0];
		bool m_Instanced;

		public Renderer()
		{
			enabled = true;
			receiveShadows = true;
			sortingLayerName = "Default";
		}

		public bool enabled { get; set; }
		public bool receiveShadows { get; set; }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; }
		public int sortingLayerID { get; set; }
		public int lightmapIndex { get; set; } = -1;

		public bool isVisible
		{
			get { return enabled && gameObject != null && gameObject.activeInHierarchy; }
		}

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set
			{
				if (m_Materials.Length == 0)
					m_Materials = new Material[1];
				m_Materials[0] = value;
				m_Instanced = false;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set
			{
				m_Materials = value != null ? (Material[])value.Clone() : new Material[0];
				m_Instanced = false;
			}
		}

		// The first read makes copies owned by this renderer (a blank material if there is none).
		void Instance()
		{
			if (m_Instanced)
				return;
			if (m_Materials.Length == 0)
				m_Materials = new Material[1];
			for (int i = 0; i < m_Materials.Length; i++)
			{
				Material m = m_Materials[i] != null ? new Material(m_Materials[i]) : new Material(Shader.Find("Standard"));
				if (m_Materials[i] != null)
					m.name = m_Materials[i].name + " (Instance)";
				m_Materials[i] = m;
			}
			m_Instanced = true;
		}

		public Material material
		{
			get
			{
				Instance();
				return m_Materials[0];
			}
			set
			{
				if (m_Materials.Length == 0)
					m_Materials = new Material[1];
				m_Materials[0] = value;
				m_Instanced = true;
			}
		}

		public Material[] materials
		{
			get
			{
				Instance();
				return (Material[])m_Materials.Clone();
			}
			set
			{
				m_Materials = value != null ? (Material[])value.Clone() : new Material[0];
				m_Instanced = true;
			}
		}

		internal virtual Mesh RenderedMesh()
		{
			MeshFilter filter = GetComponent<MeshFilter>();
			return filter != null ? filter.sharedMesh : null;
		}

		public Bounds bounds
		{
			get
			{
				Mesh mesh = RenderedMesh();
				Bounds local = mesh != null ? mesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
				return Collider.WorldBounds(transform, local);
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		public Transform rootBone { get; set; }
		public Transform[] bones { get; set; } = new Transform[0];
		public bool updateWhenOffscreen { get; set; }
		public Bounds localBounds { get; set; }

		internal override Mesh RenderedMesh()
		{
			return sharedMesh;
		}
	}
}
