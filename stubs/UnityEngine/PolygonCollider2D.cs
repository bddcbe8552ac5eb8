// Stand-in for UnityEngine.Collider2D and PolygonCollider2D: keeps its paths; OverlapPoint tests a world
// point against the polygon through the transform (x/y plane), as 2D physics queries do.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }
		public bool usedByEffector { get; set; }

		/// <summary>
		/// In this stub, OverlapPoint always returns false for any Collider2D other than
		/// PolygonCollider2D, while in Unity every Collider2D tests the point against its shape.
		/// </summary>
		public virtual bool OverlapPoint(Vector2 point)
		{
			return false;
		}
	}

	public class PolygonCollider2D : Collider2D
	{
		List<Vector2[]> m_Paths = new List<Vector2[]> { new Vector2[0] };

		public Vector2[] points
		{
			get { return (Vector2[])m_Paths[0].Clone(); }
			set { m_Paths[0] = value != null ? (Vector2[])value.Clone() : new Vector2[0]; }
		}

		public int pathCount
		{
			get { return m_Paths.Count; }
			set
			{
				if (value < 0)
					value = 0;
				while (m_Paths.Count < value)
					m_Paths.Add(new Vector2[0]);
				if (m_Paths.Count > value)
					m_Paths.RemoveRange(value, m_Paths.Count - value);
				if (m_Paths.Count == 0)
					m_Paths.Add(new Vector2[0]);
			}
		}

		public int GetTotalPointCount()
		{
			int n = 0;
			foreach (Vector2[] p in m_Paths)
				n += p.Length;
			return n;
		}

		public Vector2[] GetPath(int index)
		{
			return (Vector2[])m_Paths[index].Clone();
		}

		public void SetPath(int index, Vector2[] points)
		{
			if (index >= m_Paths.Count)
				pathCount = index + 1;
			m_Paths[index] = points != null ? (Vector2[])points.Clone() : new Vector2[0];
		}

		// Even-odd rule over all paths, in world space.
		public override bool OverlapPoint(Vector2 point)
		{
			if (!enabled)
				return false;
			bool inside = false;
			foreach (Vector2[] path in m_Paths)
			{
				int n = path.Length;
				if (n < 3)
					continue;
				Vector2[] world = new Vector2[n];
				for (int i = 0; i < n; i++)
				{
					Vector2 local = path[i] + offset;
					world[i] = transform != null ? (Vector2)transform.TransformPoint(local) : local;
				}
				for (int i = 0, j = n - 1; i < n; j = i++)
				{
					if ((world[i].y > point.y) != (world[j].y > point.y))
					{
						float xCross = (world[j].x - world[i].x) * (point.y - world[i].y) / (world[j].y - world[i].y) + world[i].x;
						if (point.x < xCross)
							inside = !inside;
					}
				}
			}
			return inside;
		}
	}
}
