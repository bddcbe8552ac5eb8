// Stand-in for UnityEngine.Physics: plain physics over collider bounds. Each fixed step (Simulate) moves the
// rigidbodies by their velocity and sends the collision and trigger messages when the bounds of enabled colliders
// on active objects first meet, stay met and part (no response: bodies pass through). Raycast, OverlapSphere and
// SphereCastAll (the queries the game calls) test the bounds of those colliders in the layer mask (for Raycast the
// nearest hit wins); the ignore settings only keep their values.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Plain physics over collider bounds: each fixed step moves the live rigidbodies by their
	/// velocity, then sends Enter, Stay and Exit messages for pairs whose bounds meet, and Raycast,
	/// SphereCastAll and OverlapSphere test the same bounds. Unlike Unity, which resolves contacts
	/// and tests each collider's real shape, bodies here pass through one another and a collider
	/// counts as its whole box of bounds.
	/// </summary>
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

		/// <summary>
		/// Does nothing in this stub, so the pair goes on sending messages; in Unity the two
		/// colliders stop colliding with each other.
		/// </summary>
		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore) { }
		public static void IgnoreCollision(Collider collider1, Collider collider2) { }

		/// <summary>
		/// The setting is kept and read back by GetIgnoreLayerCollision, but Simulate does not
		/// consult it, unlike Unity, where colliders on the two layers no longer collide.
		/// </summary>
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

		// ---- the fixed step ------------------------------------------------------------------------

		sealed class Contact
		{
			public Collider a, b;
			public bool trigger;
		}

		static readonly List<Rigidbody> s_Bodies = new List<Rigidbody>();
		static readonly List<Collider> s_Colliders = new List<Collider>();
		static Dictionary<long, Contact> s_Contacts = new Dictionary<long, Contact>();

		internal static void Register(Component c)
		{
			if (c is Rigidbody)
				s_Bodies.Add((Rigidbody)c);
			else if (c is Collider)
				s_Colliders.Add((Collider)c);
		}

		internal static void Compact()
		{
			s_Bodies.RemoveAll(b => b.m_Destroyed);
			s_Colliders.RemoveAll(c => c.m_Destroyed);
		}

		static bool IsLive(Collider c)
		{
			return !c.m_Destroyed && c.enabled && EngineCore.IsLive(c.m_GameObject);
		}

		// Moves the bodies, then finds the pairs of live colliders whose bounds meet: a pair needs a
		// rigidbody (not both colliders on the same one); a trigger on either side makes trigger messages,
		// otherwise collision messages, which need a non-kinematic body. Enter, Stay and Exit go to both sides.
		internal static void Simulate(float dt)
		{
			foreach (Rigidbody body in s_Bodies.ToArray())
			{
				if (!body.m_Destroyed && EngineCore.IsLive(body.m_GameObject))
					body.Move(dt);
			}
			List<Collider> live = new List<Collider>();
			List<Bounds> bounds = new List<Bounds>();
			List<Rigidbody> bodies = new List<Rigidbody>();
			foreach (Collider c in s_Colliders)
			{
				if (!IsLive(c))
					continue;
				live.Add(c);
				bounds.Add(c.bounds);
				bodies.Add(c.attachedRigidbody);
			}
			Dictionary<long, Contact> now = new Dictionary<long, Contact>();
			List<KeyValuePair<Contact, string>> events = new List<KeyValuePair<Contact, string>>();
			for (int i = 0; i < live.Count; i++)
			{
				Rigidbody ra = bodies[i];
				if (ra == null || !ra.detectCollisions)
					continue;
				for (int j = 0; j < live.Count; j++)
				{
					Rigidbody rb = bodies[j];
					if (j == i || (rb != null && (j < i || (object)rb == (object)ra || !rb.detectCollisions)))
						continue;
					bool trigger = live[i].isTrigger || live[j].isTrigger;
					if (!trigger && ra.isKinematic && (rb == null || rb.isKinematic))
						continue;
					if (!bounds[i].Intersects(bounds[j]))
						continue;
					int idA = live[i].GetInstanceID(), idB = live[j].GetInstanceID();
					long key = ((long)System.Math.Min(idA, idB) << 32) | (uint)System.Math.Max(idA, idB);
					Contact contact;
					if (s_Contacts.TryGetValue(key, out contact))
					{
						s_Contacts.Remove(key);
						events.Add(new KeyValuePair<Contact, string>(contact, "Stay"));
					}
					else
					{
						contact = new Contact { a = live[i], b = live[j], trigger = trigger };
						events.Add(new KeyValuePair<Contact, string>(contact, "Enter"));
					}
					now[key] = contact;
				}
			}
			foreach (Contact parted in s_Contacts.Values)
			{
				if (IsLive(parted.a) && IsLive(parted.b))
					events.Add(new KeyValuePair<Contact, string>(parted, "Exit"));
			}
			s_Contacts = now;
			foreach (KeyValuePair<Contact, string> e in events)
			{
				Contact contact = e.Key;
				if (contact.trigger)
				{
					Send(contact.a, "OnTrigger" + e.Value, contact.b);
					Send(contact.b, "OnTrigger" + e.Value, contact.a);
				}
				else
				{
					Send(contact.a, "OnCollision" + e.Value, Hit(contact.a, contact.b));
					Send(contact.b, "OnCollision" + e.Value, Hit(contact.b, contact.a));
				}
			}
		}

		// What self is told of other: other's velocity relative to its own, one contact at the middle of
		// where the bounds meet, its normal pointing from other to self.
		static Collision Hit(Collider self, Collider other)
		{
			Rigidbody own = self.attachedRigidbody, theirs = other.attachedRigidbody;
			Bounds a = self.bounds, b = other.bounds;
			Collision collision = new Collision();
			collision.collider = other;
			collision.relativeVelocity = (theirs != null ? theirs.velocity : Vector3.zero) - (own != null ? own.velocity : Vector3.zero);
			ContactPoint contact = new ContactPoint();
			contact.point = (Vector3.Max(a.min, b.min) + Vector3.Min(a.max, b.max)) * 0.5f;
			contact.normal = (a.center - b.center).normalized;
			contact.thisCollider = self;
			contact.otherCollider = other;
			collision.contacts = new ContactPoint[] { contact };
			return collision;
		}

		// To the scripts of the collider's object and, when the collider is a child, of its rigidbody's object.
		static void Send(Collider self, string message, object arg)
		{
			Send(self.m_GameObject, message, arg);
			Rigidbody body = self.attachedRigidbody;
			if (body != null && (object)body.m_GameObject != (object)self.m_GameObject)
				Send(body.m_GameObject, message, arg);
		}

		static void Send(GameObject go, string message, object arg)
		{
			if (!EngineCore.IsLive(go))
				return;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.m_Destroyed)
					EngineCore.CallMessage(mb, message, arg);
			}
		}

		// ---- queries -------------------------------------------------------------------------------

		static bool InMask(Collider collider, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
		{
			if ((layerMask & (1 << collider.gameObject.layer)) == 0)
				return false;
			return !(collider.isTrigger && (queryTriggerInteraction == QueryTriggerInteraction.Ignore || (queryTriggerInteraction == QueryTriggerInteraction.UseGlobal && !queriesHitTriggers)));
		}

		// The nearest enabled collider on an active object in the mask whose bounds the ray meets.
		static bool Cast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
		{
			hitInfo = new RaycastHit();
			bool hit = false;
			foreach (Object o in EngineCore.FindObjects(typeof(Collider), false))
			{
				Collider collider = (Collider)o;
				if (!InMask(collider, layerMask, queryTriggerInteraction))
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

		// Every collider in the mask whose bounds, grown by the radius, the ray meets.
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Object o in EngineCore.FindObjects(typeof(Collider), false))
			{
				Collider collider = (Collider)o;
				RaycastHit hit;
				if (InMask(collider, layerMask, QueryTriggerInteraction.UseGlobal) && collider.Raycast(new Ray(origin, direction), out hit, maxDistance, radius))
					hits.Add(hit);
			}
			return hits.ToArray();
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, AllLayers); }
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) { return OverlapSphere(position, radius, layerMask, QueryTriggerInteraction.UseGlobal); }

		// The enabled colliders on active objects in the mask whose bounds come within the radius of the point.
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
		{
			List<Collider> found = new List<Collider>();
			foreach (Object o in EngineCore.FindObjects(typeof(Collider), false))
			{
				Collider collider = (Collider)o;
				if (collider.enabled && InMask(collider, layerMask, queryTriggerInteraction) && collider.bounds.SqrDistance(position) <= radius * radius)
					found.Add(collider);
			}
			return found.ToArray();
		}

		/// <summary>
		/// Always false in this stub, whatever lies there; Unity returns true when a collider
		/// overlaps the sphere.
		/// </summary>
		public static bool CheckSphere(Vector3 position, float radius) { return false; }
		public static bool CheckSphere(Vector3 position, float radius, int layerMask) { return false; }
	}
}
