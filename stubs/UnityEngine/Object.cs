// Stand-in for UnityEngine.Object: base of every engine object (name, instance id, null-when-destroyed
// comparison, Destroy at the end of the frame, Instantiate of whole hierarchies, Find by type).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextInstanceID;

		internal int m_InstanceID;
		internal string m_Name;
		internal bool m_Destroyed;
		internal bool m_DestroyQueued;

		public Object()
		{
			m_InstanceID = -(++s_NextInstanceID);
			m_Name = string.Empty;
		}

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		public int GetInstanceID()
		{
			return m_InstanceID;
		}

		public override int GetHashCode()
		{
			return m_InstanceID;
		}

		public override bool Equals(object other)
		{
			Object obj = other as Object;
			if (obj == null && other != null && !(other is Object))
				return false;
			return CompareBaseObjects(this, obj);
		}

		public override string ToString()
		{
			return (m_Name ?? string.Empty) + " (" + GetType().FullName + ")";
		}

		// Copy of a non-scene object (texture, clip, material...) for Instantiate.
		internal Object CloneRaw()
		{
			Object copy = (Object)MemberwiseClone();
			copy.m_InstanceID = -(++s_NextInstanceID);
			copy.m_Destroyed = false;
			copy.m_DestroyQueued = false;
			return copy;
		}

		static bool CompareBaseObjects(Object lhs, Object rhs)
		{
			bool lhsNull = (object)lhs == null || lhs.m_Destroyed;
			bool rhsNull = (object)rhs == null || rhs.m_Destroyed;
			if (lhsNull && rhsNull)
				return true;
			if (lhsNull || rhsNull)
				return false;
			return ReferenceEquals(lhs, rhs);
		}

		public static bool operator ==(Object x, Object y)
		{
			return CompareBaseObjects(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !CompareBaseObjects(x, y);
		}

		public static implicit operator bool(Object exists)
		{
			return !CompareBaseObjects(exists, null);
		}

		// ---- Destroy -------------------------------------------------------------------------------

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			EngineCore.Destroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			EngineCore.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			EngineCore.DontDestroyOnLoad(target);
		}

		// ---- Instantiate ---------------------------------------------------------------------------

		public static Object Instantiate(Object original)
		{
			return EngineCore.Instantiate(original, null, false, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return EngineCore.Instantiate(original, null, true, true, position, rotation);
		}

		public static Object Instantiate(Object original, Transform parent)
		{
			return EngineCore.Instantiate(original, parent, false, false, Vector3.zero, Quaternion.identity);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Instantiate((Object)original, parent);
		}

		// ---- Find ----------------------------------------------------------------------------------

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in EngineCore.FindObjects(type, false))
				return o;
			return null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return new List<Object>(EngineCore.FindObjects(type, false)).ToArray();
		}

	}
}
