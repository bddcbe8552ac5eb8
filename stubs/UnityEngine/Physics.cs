// Stand-in for UnityEngine.Physics: physics is not simulated; Raycast tests the ray against the bounds of the
// enabled colliders of active objects in the layer mask (the nearest hit wins), the other queries hit nothing
// (false / empty arrays); gravity and the ignore settings only keep their values.
namespace UnityEngine
{
	public class Physics
	{
		public const int IgnoreRaycastLayer = 4;
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;

		static Vector3 s_Gravity = new Vector3(0f, -9.81f, 0f);

		public static Vector3 gravity
		{
			get { return s_Gravity; }
			set { s_Gravity = value; }
		}

		public static bool queriesHitTriggers { get; set; } = true;
		public static float bounceThreshold { get; set; } = 2f;
		public static float sleepThreshold { get; set; } = 0.005f;
		public static float defaultContactOffset { get; set; } = 0.01f;
		public static int defaultSolverIterations { get; set; } = 6;

		static bool[,] s_IgnoreLayers = new bool[32, 32];

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore) { }
		public static void IgnoreCollision(Collider collider1, Collider collider2) { }

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			if (layer1 < 0 || layer1 >= 32 || layer2 < 0 || layer2 >= 32)
				return;
			s_IgnoreLayers[layer1, layer2] = ignore;
			s_IgnoreLayers[layer2, layer1] = ignore;
		}

		public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }

		public static bool GetIgnoreLayerCollision(int layer1, int layer2)
		{
			if (layer1 < 0 || layer1 >= 32 || layer2 < 0 || layer2 >= 32)
				return false;
			return s_IgnoreLayers[layer1, layer2];
		}

		static bool Miss(out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		// The nearest enabled collider on an active object in the mask whose bounds the ray meets.
		static bool Cast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
		{
			hitInfo = new RaycastHit();
			bool hit = false;
			foreach (Object o in EngineCore.FindObjects(typeof(Collider), false))
			{
				Collider collider = (Collider)o;
				if ((layerMask & (1 << collider.gameObject.layer)) == 0)
					continue;
				if (collider.isTrigger && (queryTriggerInteraction == QueryTriggerInteraction.Ignore || (queryTriggerInteraction == QueryTriggerInteraction.UseGlobal && !queriesHitTriggers)))
					continue;
				RaycastHit candidate;
				if (collider.Raycast(ray, out candidate, maxDistance) && (!hit || candidate.distance < hitInfo.distance))
				{
					hitInfo = candidate;
					hit = true;
				}
			}
			return hit;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction) { return Raycast(new Ray(origin, direction)); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { return Raycast(new Ray(origin, direction), maxDistance); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return Raycast(new Ray(origin, direction), maxDistance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction) { return Raycast(new Ray(origin, direction), maxDistance, layerMask, queryTriggerInteraction); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(new Ray(origin, direction), out hitInfo); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask, queryTriggerInteraction); }
		public static bool Raycast(Ray ray) { return Raycast(ray, float.PositiveInfinity); }
		public static bool Raycast(Ray ray, float maxDistance) { return Raycast(ray, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, float maxDistance, int layerMask) { return Raycast(ray, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal); }
		public static bool Raycast(Ray ray, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction) { RaycastHit hitInfo; return Cast(ray, out hitInfo, maxDistance, layerMask, queryTriggerInteraction); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(ray, out hitInfo, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction) { return Cast(ray, out hitInfo, maxDistance, layerMask, queryTriggerInteraction); }

		public static RaycastHit[] RaycastAll(Ray ray) { return new RaycastHit[0]; }
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return new RaycastHit[0]; }
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) { return new RaycastHit[0]; }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction) { return new RaycastHit[0]; }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) { return new RaycastHit[0]; }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return new RaycastHit[0]; }

		public static bool Linecast(Vector3 start, Vector3 end) { return false; }
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask) { return false; }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) { return Miss(out hitInfo); }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) { return Miss(out hitInfo); }

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo) { return Miss(out hitInfo); }
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Miss(out hitInfo); }
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Miss(out hitInfo); }
		public static bool SphereCast(Ray ray, float radius) { return false; }
		public static bool SphereCast(Ray ray, float radius, float maxDistance) { return false; }
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo) { return Miss(out hitInfo); }
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance) { return Miss(out hitInfo); }
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Miss(out hitInfo); }

		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction) { return new RaycastHit[0]; }
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance) { return new RaycastHit[0]; }
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask) { return new RaycastHit[0]; }
		public static RaycastHit[] SphereCastAll(Ray ray, float radius) { return new RaycastHit[0]; }
		public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance) { return new RaycastHit[0]; }
		public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance, int layerMask) { return new RaycastHit[0]; }

		public static Collider[] OverlapSphere(Vector3 position, float radius) { return new Collider[0]; }
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) { return new Collider[0]; }
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask, QueryTriggerInteraction queryTriggerInteraction) { return new Collider[0]; }

		public static bool CheckSphere(Vector3 position, float radius) { return false; }
		public static bool CheckSphere(Vector3 position, float radius, int layerMask) { return false; }
	}
}
