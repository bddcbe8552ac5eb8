// Stand-in for UnityEngine.Camera: nothing is drawn, but the projection between screen, viewport and
// world is computed for real from the camera's transform, for an orthographic camera (orthographicSize,
// aspect from the screen size) or a perspective one (fieldOfView). Camera.main is the first enabled
// camera tagged "MainCamera".
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		float m_Aspect;
		bool m_AspectSet;

		public Camera()
		{
			orthographic = false;
			orthographicSize = 5f;
			fieldOfView = 60f;
			nearClipPlane = 0.3f;
		}

		public static Camera main
		{
			get
			{
				foreach (GameObject go in EngineCore.SceneGameObjects())
				{
					if (go.tag != "MainCamera" || !go.activeInHierarchy)
						continue;
					foreach (Component c in go.m_Components)
					{
						Camera cam = c as Camera;
						if (cam != null && cam.m_Enabled && !cam.m_Destroyed)
							return cam;
					}
				}
				return null;
			}
		}

		public bool orthographic { get; set; }

		public float orthographicSize { get; set; }

		public float fieldOfView { get; set; }

		public float nearClipPlane { get; set; }

		public RenderTexture targetTexture { get; set; }

		// Width over height of the screen unless set.
		public float aspect
		{
			get
			{
				if (m_AspectSet)
					return m_Aspect;
				int h = pixelHeight;
				return h > 0 ? (float)pixelWidth / h : 1f;
			}
			// Once set, the aspect stays fixed, since this stub has no ResetAspect to go back to
			// the screen ratio as Unity has.
			set
			{
				m_Aspect = value;
				m_AspectSet = true;
			}
		}

		/// <summary>
		/// This is always the screen width, even with a targetTexture, whereas Unity then reports
		/// the texture's width; pixelHeight likewise keeps the screen height.
		/// </summary>
		public int pixelWidth
		{
			get { return Screen.width; }
		}

		public int pixelHeight
		{
			get { return Screen.height; }
		}

		// ---- projections ---------------------------------------------------------------------------

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float halfHeight = HalfHeightAt(position.z);
			float halfWidth = halfHeight * aspect;
			Vector3 local = new Vector3((position.x * 2f - 1f) * halfWidth, (position.y * 2f - 1f) * halfHeight, position.z);
			Transform t = transform;
			return t.position + t.rotation * local;
		}

		/// <summary>
		/// This is private here, as are ScreenToViewportPoint and ViewportToScreenPoint, though all
		/// three are public in Unity.
		/// </summary>
		Vector3 WorldToViewportPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
			float halfHeight = HalfHeightAt(local.z);
			float halfWidth = halfHeight * aspect;
			float vx = halfWidth != 0f ? local.x / halfWidth * 0.5f + 0.5f : 0.5f;
			float vy = halfHeight != 0f ? local.y / halfHeight * 0.5f + 0.5f : 0.5f;
			return new Vector3(vx, vy, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(position));
		}

		Vector3 ScreenToViewportPoint(Vector3 position)
		{
			float w = pixelWidth, h = pixelHeight;
			return new Vector3(w > 0f ? position.x / w : 0f, h > 0f ? position.y / h : 0f, position.z);
		}

		Vector3 ViewportToScreenPoint(Vector3 position)
		{
			return new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 direction;
			if (orthographic)
				direction = transform.forward;
			else
				direction = (origin - transform.position).normalized;
			return new Ray(origin, direction);
		}

		float HalfHeightAt(float distance)
		{
			if (orthographic)
				return orthographicSize;
			return distance * (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0);
		}
	}
}
