// Stand-in for UnityEngine.LineRenderer and TrailRenderer: nothing is drawn; they keep their points, widths,
// colours and time.
namespace UnityEngine
{
	public class LineRenderer : Renderer
	{
		Vector3[] m_Positions = new Vector3[2];

		public LineRenderer()
		{
			useWorldSpace = true;
			startWidth = 1f;
			endWidth = 1f;
			startColor = Color.white;
			endColor = Color.white;
		}

		public bool useWorldSpace { get; set; }
		public bool loop { get; set; }
		public float startWidth { get; set; }
		public float endWidth { get; set; }
		public Color startColor { get; set; }
		public Color endColor { get; set; }
		public float widthMultiplier { get; set; } = 1f;
		public int numCornerVertices { get; set; }
		public int numCapVertices { get; set; }

		public int positionCount
		{
			get { return m_Positions.Length; }
			set
			{
				if (value < 0)
					value = 0;
				Vector3[] p = new Vector3[value];
				System.Array.Copy(m_Positions, p, System.Math.Min(value, m_Positions.Length));
				m_Positions = p;
			}
		}

		public int numPositions
		{
			get { return positionCount; }
			set { positionCount = value; }
		}

		public void SetVertexCount(int count) { positionCount = count; }

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= m_Positions.Length)
			{
				Debug.LogError("LineRenderer.SetPosition index out of bounds!");
				return;
			}
			m_Positions[index] = position;
		}

		public Vector3 GetPosition(int index)
		{
			if (index < 0 || index >= m_Positions.Length)
				return Vector3.zero;
			return m_Positions[index];
		}

		public void SetPositions(Vector3[] positions)
		{
			if (positions == null)
				return;
			for (int i = 0; i < positions.Length && i < m_Positions.Length; i++)
				m_Positions[i] = positions[i];
		}

		public int GetPositions(Vector3[] positions)
		{
			if (positions == null)
				return 0;
			int n = System.Math.Min(positions.Length, m_Positions.Length);
			System.Array.Copy(m_Positions, positions, n);
			return n;
		}

		public void SetWidth(float start, float end)
		{
			startWidth = start;
			endWidth = end;
		}

		public void SetColors(Color start, Color end)
		{
			startColor = start;
			endColor = end;
		}
	}

	public class TrailRenderer : Renderer
	{
		public TrailRenderer()
		{
			time = 5f;
			startWidth = 1f;
			endWidth = 1f;
			startColor = Color.white;
			endColor = Color.white;
			autodestruct = false;
			minVertexDistance = 0.1f;
		}

		public float time { get; set; }
		public float startWidth { get; set; }
		public float endWidth { get; set; }
		public float widthMultiplier { get; set; } = 1f;
		public Color startColor { get; set; }
		public Color endColor { get; set; }
		public bool autodestruct { get; set; }
		public bool emitting { get; set; } = true;
		public float minVertexDistance { get; set; }
		/// <summary>
		/// Always zero in this stub, and Clear does nothing, because no trail points are ever
		/// recorded. In Unity, positionCount counts the trail's current points and Clear removes
		/// them.
		/// </summary>
		public int positionCount { get { return 0; } }

		public void Clear() { }
	}
}
