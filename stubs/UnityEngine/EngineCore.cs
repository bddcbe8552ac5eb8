// Stand-in for the engine's native side: the registry of live objects, component creation, the
// lifetime messages (Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy)
// found by reflection, coroutines, Invoke, Destroy at the end of the frame, Instantiate, scene
// loading and the frame loop (its fixed steps run the physics of Physics.Simulate). Internal: the host drives it through EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class EngineCore
	{
		internal enum WaitKind
		{
			NextFrame,
			Seconds,
			FixedUpdate,
			Coroutine
		}

		sealed class InvokeEntry
		{
			public MonoBehaviour owner;
			public string methodName;
			public float due;
			public float rate;
			public int frame;
			public bool cancelled;
		}

		static readonly List<GameObject> s_GameObjects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> s_DelayedDestroys = new List<KeyValuePair<Object, float>>();
		static readonly List<Object> s_DestroyQueue = new List<Object>();
		static readonly List<MonoBehaviour> s_Pending = new List<MonoBehaviour>();
		static readonly HashSet<MonoBehaviour> s_PendingSet = new HashSet<MonoBehaviour>(ReferenceEqualityComparer.Instance);
		static readonly HashSet<Object> s_Destroying = new HashSet<Object>(ReferenceEqualityComparer.Instance);
		static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		static readonly List<string> s_SceneOrder = new List<string>();

		static long s_CreationCounter;
		static int s_DeferDepth;
		static bool s_NeedCompact;
		static long s_FixedStep;
		static string s_PendingScene;
		internal static bool s_InFrame;

		internal static string loadedLevelName = string.Empty;
		internal static int loadedLevel = -1;

		// ---- registry ------------------------------------------------------------------------------

		internal static void RegisterGameObject(GameObject go)
		{
			s_GameObjects.Add(go);
		}

		internal static bool IsLive(GameObject go)
		{
			return (object)go != null && !go.m_Destroyed && go.activeInHierarchy && !go.IsAsset;
		}

		// Live scene objects in creation order. Walks the registry itself: callers must not run game
		// code while walking (use SceneGameObjectsSnapshot for that).
		internal static IEnumerable<GameObject> SceneGameObjects()
		{
			for (int i = 0; i < s_GameObjects.Count; i++)
			{
				GameObject go = s_GameObjects[i];
				if (!go.m_Destroyed && !go.IsAsset)
					yield return go;
			}
		}

		internal static List<GameObject> SceneGameObjectsSnapshot()
		{
			return new List<GameObject>(SceneGameObjects());
		}

		// Preorder walk of a transform and its descendants, including inactive ones.
		internal static List<Transform> Subtree(Transform root)
		{
			List<Transform> result = new List<Transform>();
			CollectSubtree(root, true, result);
			return result;
		}

		internal static List<Transform> Subtree(Transform root, bool includeInactive)
		{
			List<Transform> result = new List<Transform>();
			if (!includeInactive && !root.m_GameObject.activeInHierarchy)
				return result;
			CollectSubtree(root, includeInactive, result);
			return result;
		}

		static void CollectSubtree(Transform t, bool includeInactive, List<Transform> result)
		{
			result.Add(t);
			foreach (Transform child in t.m_Children)
			{
				if (includeInactive || child.m_GameObject.m_ActiveSelf)
					CollectSubtree(child, includeInactive, result);
			}
		}

		// ---- components and lifetime messages ------------------------------------------------------

		internal static Component AddComponent(GameObject go, Type type)
		{
			if ((object)go == null || go.m_Destroyed)
			{
				Debug.LogError("AddComponent on a destroyed GameObject.");
				return null;
			}
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface || type == typeof(Transform))
			{
				Debug.LogError("AddComponent: cannot add a component of type " + (type == null ? "null" : type.FullName) + " to " + go.name + ".");
				return null;
			}
			Component c = CreateComponentInstance(type);
			if (c == null)
				return null;
			Attach(go, c);
			Behaviour b = c as Behaviour;
			if (b != null)
				RefreshBehaviour(b);
			return c;
		}

		static Component CreateComponentInstance(Type type)
		{
			try
			{
				return (Component)Activator.CreateInstance(type, true);
			}
			catch (MissingMethodException)
			{
				return (Component)RuntimeHelpers.GetUninitializedObject(type);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		static void Attach(GameObject go, Component c)
		{
			c.m_GameObject = go;
			c.m_CreationOrder = ++s_CreationCounter;
			go.m_Components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
				s_Behaviours.Add(mb);
			Physics.Register(c);
		}

		internal static void RefreshBehaviour(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null)
				return;
			if (s_DeferDepth > 0)
			{
				if (s_PendingSet.Add(mb))
					s_Pending.Add(mb);
				return;
			}
			UpdateState(mb);
		}

		internal static void RefreshHierarchy(GameObject go)
		{
			foreach (Transform t in Subtree(go.m_Transform))
			{
				foreach (Component c in t.m_GameObject.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null)
						RefreshBehaviour(mb);
				}
			}
		}

		// Brings a script in line with its object's state: Awake once when its object is first active
		// in the scene, then OnEnable / OnDisable as it becomes live or not.
		static void UpdateState(MonoBehaviour mb)
		{
			if (mb.m_Destroyed || (object)mb.m_GameObject == null || s_Destroying.Contains(mb) || s_Destroying.Contains(mb.m_GameObject))
				return;
			bool live = IsLive(mb.m_GameObject);
			if (live && !mb.m_Awoken)
			{
				mb.m_Awoken = true;
				CallMessage(mb, "Awake");
				if (mb.m_Destroyed || s_Destroying.Contains(mb))
					return;
				live = IsLive(mb.m_GameObject);
			}
			bool shouldBeEnabled = live && mb.m_Enabled && mb.m_Awoken;
			if (shouldBeEnabled && !mb.m_OnEnableCalled)
			{
				mb.m_OnEnableCalled = true;
				CallMessage(mb, "OnEnable");
			}
			else if (!shouldBeEnabled && mb.m_OnEnableCalled)
			{
				mb.m_OnEnableCalled = false;
				CallMessage(mb, "OnDisable");
			}
			if (!live)
				StopAllCoroutines(mb);
		}

		internal static void BeginDefer()
		{
			s_DeferDepth++;
		}

		internal static void EndDefer()
		{
			s_DeferDepth--;
			if (s_DeferDepth > 0)
				return;
			s_DeferDepth = 0;
			while (s_Pending.Count > 0)
			{
				List<MonoBehaviour> list = new List<MonoBehaviour>(s_Pending);
				s_Pending.Clear();
				s_PendingSet.Clear();
				// In the script execution order, then in creation order (the engine orders Awake as it does Start).
				foreach (MonoBehaviour mb in System.Linq.Enumerable.ThenBy(System.Linq.Enumerable.OrderBy(list, OrderOf), b => b.m_CreationOrder))
					UpdateState(mb);
			}
		}

		// Runs a builder with Awake/OnEnable held back until it has finished (as a scene load does).
		internal static void Build(Action builder)
		{
			BeginDefer();
			try
			{
				builder();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			finally
			{
				EndDefer();
			}
		}

		// ---- message lookup ------------------------------------------------------------------------

		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_MethodCache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		// Methods of that name declared by the script's class or its bases (private too), most derived first.
		internal static MethodInfo[] FindMethods(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!s_MethodCache.TryGetValue(type, out byName))
			{
				byName = new Dictionary<string, MethodInfo[]>();
				s_MethodCache[type] = byName;
			}
			MethodInfo[] found;
			if (byName.TryGetValue(name, out found))
				return found;
			List<MethodInfo> list = new List<MethodInfo>();
			HashSet<MethodInfo> seenBase = new HashSet<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition || m.IsAbstract)
						continue;
					MethodInfo baseDef = m.GetBaseDefinition();
					if (!seenBase.Add(baseDef))
						continue;
					list.Add(m);
				}
			}
			found = list.ToArray();
			byName[name] = found;
			return found;
		}

		internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
		{
			foreach (MethodInfo m in FindMethods(type, name))
			{
				if (m.GetParameters().Length == parameterCount)
					return m;
			}
			return null;
		}

		internal static object InvokeMethod(MonoBehaviour target, MethodInfo m, object[] args)
		{
			try
			{
				object result = m.Invoke(target, args);
				IEnumerator routine = result as IEnumerator;
				if (routine != null && m.ReturnType == typeof(IEnumerator))
					StartCoroutine(target, routine, m.Name, true);
				return result;
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e, target);
			}
			catch (Exception e)
			{
				Debug.LogException(e, target);
			}
			return null;
		}

		internal static void CallMessage(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, 0);
			if (m != null)
				InvokeMethod(mb, m, null);
		}

		internal static void CallMessage(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, 1);
			if (m != null)
			{
				InvokeMethod(mb, m, new object[] { arg });
				return;
			}
			m = FindMethod(mb.GetType(), name, 0);
			if (m != null)
				InvokeMethod(mb, m, null);
		}

		static Action MakeCall(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, 0);
			if (m == null)
				return null;
			if (m.ReturnType == typeof(void))
				return (Action)m.CreateDelegate(typeof(Action), mb);
			return delegate { InvokeMethod(mb, m, null); };
		}

		static void ResolveCalls(MonoBehaviour mb)
		{
			if (mb.m_CallsResolved)
				return;
			mb.m_CallsResolved = true;
			mb.m_UpdateCall = MakeCall(mb, "Update");
			mb.m_FixedUpdateCall = MakeCall(mb, "FixedUpdate");
			mb.m_LateUpdateCall = MakeCall(mb, "LateUpdate");
		}

		static void SafeCall(Action call, MonoBehaviour mb)
		{
			try
			{
				call();
			}
			catch (Exception e)
			{
				Debug.LogException(e, mb);
			}
		}

		internal static void SendMessage(GameObject go, string methodName, object value, SendMessageOptions options, bool broadcast)
		{
			if ((object)go == null || go.m_Destroyed)
				return;
			List<Transform> targets = broadcast ? Subtree(go.m_Transform, false) : new List<Transform> { go.m_Transform };
			bool received = false;
			foreach (Transform t in targets)
			{
				if (!t.m_GameObject.activeInHierarchy)
					continue;
				foreach (Component c in t.m_GameObject.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.m_Destroyed)
						continue;
					MethodInfo withArg = FindMethod(mb.GetType(), methodName, 1);
					MethodInfo noArg = FindMethod(mb.GetType(), methodName, 0);
					if (withArg != null && (value != null || noArg == null))
					{
						received = true;
						InvokeMethod(mb, withArg, new object[] { value });
					}
					else if (noArg != null)
					{
						received = true;
						InvokeMethod(mb, noArg, null);
					}
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// ---- coroutines ----------------------------------------------------------------------------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName, bool checkActive)
		{
			if (routine == null)
				throw new NullReferenceException("routine is null");
			if (checkActive && !IsLive(owner.m_GameObject))
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.m_Owner = owner;
			co.m_Routine = routine;
			co.m_MethodName = methodName;
			s_Coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static Coroutine StartCoroutineByName(MonoBehaviour owner, string methodName, object value, bool hasValue)
		{
			MethodInfo m = hasValue ? FindMethod(owner.GetType(), methodName, 1) : null;
			object[] args = null;
			if (m != null)
				args = new object[] { value };
			else
				m = FindMethod(owner.GetType(), methodName, 0);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			if (!IsLive(owner.m_GameObject))
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			IEnumerator routine;
			try
			{
				routine = (IEnumerator)m.Invoke(owner, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e, owner);
				return null;
			}
			if (routine == null)
				return null;
			return StartCoroutine(owner, routine, methodName, false);
		}

		// Runs the coroutine up to its next yield and records what it waits for.
		static void Advance(Coroutine co)
		{
			if (co.m_Done || co.m_Running)
				return;
			bool more;
			co.m_Running = true;
			try
			{
				more = co.m_Routine.MoveNext();
			}
			catch (Exception e)
			{
				co.m_Running = false;
				Debug.LogException(e, co.m_Owner);
				Finish(co);
				return;
			}
			co.m_Running = false;
			if (co.m_Done)
				return;
			if (!more)
			{
				Finish(co);
				return;
			}
			object y = co.m_Routine.Current;
			co.m_YieldFrame = Time.s_FrameCount;
			co.m_WaitKind = WaitKind.NextFrame;
			co.m_WaitingOn = null;
			WaitForSeconds wfs = y as WaitForSeconds;
			if (wfs != null)
			{
				co.m_WaitKind = WaitKind.Seconds;
				co.m_WaitUntil = Time.s_Time + wfs.m_Seconds;
				return;
			}
			if (y is WaitForFixedUpdate)
			{
				co.m_WaitKind = WaitKind.FixedUpdate;
				co.m_YieldFixedStep = s_FixedStep;
				return;
			}
			Coroutine nested = y as Coroutine;
			IEnumerator nestedRoutine = y as IEnumerator;
			if (nested == null && nestedRoutine != null)
				nested = StartCoroutine(co.m_Owner, nestedRoutine, null, false);
			if (nested != null && !nested.m_Done)
			{
				if (co.m_Done)
					return;
				co.m_WaitKind = WaitKind.Coroutine;
				co.m_WaitingOn = nested;
				if (nested.m_Waiters == null)
					nested.m_Waiters = new List<Coroutine>();
				nested.m_Waiters.Add(co);
			}
		}

		static void Finish(Coroutine co)
		{
			if (co.m_Done)
				return;
			co.m_Done = true;
			s_NeedCompact = true;
			if (co.m_Waiters == null)
				return;
			List<Coroutine> waiters = co.m_Waiters;
			co.m_Waiters = null;
			foreach (Coroutine w in waiters)
			{
				if (!w.m_Done && w.m_WaitKind == WaitKind.Coroutine && (object)w.m_WaitingOn == (object)co)
				{
					w.m_WaitingOn = null;
					Advance(w);
				}
			}
		}

		static void Stop(Coroutine co)
		{
			co.m_Done = true;
			co.m_Waiters = null;
			s_NeedCompact = true;
		}

		internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine, Coroutine coroutine, string methodName)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Done || (object)co.m_Owner != (object)owner)
					continue;
				if ((routine != null && co.m_Routine == routine) || ((object)coroutine != null && (object)co == (object)coroutine) || (methodName != null && co.m_MethodName == methodName))
					Stop(co);
			}
		}

		internal static void StopAllCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_Coroutines)
			{
				if (!co.m_Done && (object)co.m_Owner == (object)owner)
					Stop(co);
			}
		}

		static void StepCoroutines()
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Done || co.m_Running)
					continue;
				if (co.m_YieldFrame >= Time.s_FrameCount)
					continue;
				if (co.m_WaitKind == WaitKind.NextFrame)
					Advance(co);
				else if (co.m_WaitKind == WaitKind.Seconds && Time.s_Time >= co.m_WaitUntil)
					Advance(co);
			}
		}

		static void StepFixedCoroutines()
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (!co.m_Done && !co.m_Running && co.m_WaitKind == WaitKind.FixedUpdate && co.m_YieldFixedStep <= s_FixedStep)
					Advance(co);
			}
		}

		// ---- Invoke --------------------------------------------------------------------------------

		internal static void AddInvoke(MonoBehaviour owner, string methodName, float time, float repeatRate)
		{
			InvokeEntry e = new InvokeEntry();
			e.owner = owner;
			e.methodName = methodName;
			e.due = Time.s_Time + time;
			e.rate = repeatRate;
			e.frame = Time.s_FrameCount;
			s_Invokes.Add(e);
		}

		internal static void CancelInvoke(MonoBehaviour owner, string methodName)
		{
			foreach (InvokeEntry e in s_Invokes)
			{
				if ((object)e.owner == (object)owner && (methodName == null || e.methodName == methodName))
					e.cancelled = true;
			}
			s_Invokes.RemoveAll(e => e.cancelled);
		}

		internal static bool IsInvoking(MonoBehaviour owner, string methodName)
		{
			foreach (InvokeEntry e in s_Invokes)
			{
				if (!e.cancelled && (object)e.owner == (object)owner && (methodName == null || e.methodName == methodName))
					return true;
			}
			return false;
		}

		static void StepInvokes()
		{
			foreach (InvokeEntry e in s_Invokes.ToArray())
			{
				int calls = 0;
				if (e.frame >= Time.s_FrameCount)
					continue;
				while (!e.cancelled && Time.s_Time >= e.due)
				{
					if (e.owner.m_Destroyed)
					{
						e.cancelled = true;
						break;
					}
					if (e.rate > 0f)
						e.due += e.rate;
					else
						e.cancelled = true;
					MethodInfo m = FindMethod(e.owner.GetType(), e.methodName, 0);
					if (m == null)
						Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.methodName + " couldn't be called.");
					else
						InvokeMethod(e.owner, m, null);
					if (++calls >= 100)
						break;
				}
			}
			s_Invokes.RemoveAll(e => e.cancelled);
		}

		// ---- Destroy -------------------------------------------------------------------------------

		internal static void Destroy(Object obj, float t)
		{
			if ((object)obj == null || obj.m_Destroyed)
				return;
			if (obj is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
				return;
			}
			if (IsAssetObject(obj))
			{
				Debug.LogError("Destroying assets is not permitted to avoid data loss.");
				return;
			}
			if (t > 0f)
			{
				s_DelayedDestroys.Add(new KeyValuePair<Object, float>(obj, Time.s_Time + t));
				return;
			}
			if (obj.m_DestroyQueued)
				return;
			obj.m_DestroyQueued = true;
			s_DestroyQueue.Add(obj);
		}

		static bool IsAssetObject(Object obj)
		{
			GameObject go = obj as GameObject;
			if ((object)go == null)
			{
				Component c = obj as Component;
				if (c != null)
					go = c.m_GameObject;
			}
			return (object)go != null && go.IsAsset;
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.m_Destroyed || s_Destroying.Contains(obj))
				return;
			GameObject go = obj as GameObject;
			if ((object)go != null)
			{
				DestroyGameObject(go);
				return;
			}
			Component c = obj as Component;
			if (c != null)
			{
				if (c is Transform)
				{
					Debug.LogError("Can't destroy Transform component of '" + c.name + "'.");
					return;
				}
				DestroyComponent(c);
				return;
			}
			obj.m_Destroyed = true;
		}

		static void DestroyGameObject(GameObject go)
		{
			List<Transform> subtree = Subtree(go.m_Transform);
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (Transform t in subtree)
			{
				s_Destroying.Add(t.m_GameObject);
				foreach (Component c in t.m_GameObject.m_Components)
				{
					s_Destroying.Add(c);
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.m_Destroyed)
						scripts.Add(mb);
				}
			}
			try
			{
				foreach (MonoBehaviour mb in scripts)
				{
					if (mb.m_OnEnableCalled)
					{
						mb.m_OnEnableCalled = false;
						CallMessage(mb, "OnDisable");
					}
				}
				foreach (MonoBehaviour mb in scripts)
				{
					if (mb.m_Awoken)
						CallMessage(mb, "OnDestroy");
				}
			}
			finally
			{
				Transform root = go.m_Transform;
				if (root.m_Parent != null)
				{
					root.m_Parent.m_Children.Remove(root);
					root.m_Parent = null;
				}
				foreach (Transform t in subtree)
				{
					foreach (Component c in t.m_GameObject.m_Components)
					{
						c.m_Destroyed = true;
						s_Destroying.Remove(c);
						MonoBehaviour mb = c as MonoBehaviour;
						// Compared as a plain reference: the engine's == already counts it as destroyed.
						if ((object)mb != null)
						{
							StopAllCoroutines(mb);
							CancelInvoke(mb, null);
						}
					}
					t.m_GameObject.m_Destroyed = true;
					s_Destroying.Remove(t.m_GameObject);
				}
				s_NeedCompact = true;
			}
		}

		static void DestroyComponent(Component c)
		{
			s_Destroying.Add(c);
			try
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					if (mb.m_OnEnableCalled)
					{
						mb.m_OnEnableCalled = false;
						CallMessage(mb, "OnDisable");
					}
					if (mb.m_Awoken)
						CallMessage(mb, "OnDestroy");
					StopAllCoroutines(mb);
					CancelInvoke(mb, null);
				}
			}
			finally
			{
				if ((object)c.m_GameObject != null)
					c.m_GameObject.m_Components.Remove(c);
				c.m_Destroyed = true;
				s_Destroying.Remove(c);
				s_NeedCompact = true;
			}
		}

		static void ProcessDestroys()
		{
			for (int i = s_DelayedDestroys.Count - 1; i >= 0; i--)
			{
				KeyValuePair<Object, float> p = s_DelayedDestroys[i];
				if (p.Key.m_Destroyed)
				{
					s_DelayedDestroys.RemoveAt(i);
				}
				else if (Time.s_Time >= p.Value)
				{
					s_DelayedDestroys.RemoveAt(i);
					if (!p.Key.m_DestroyQueued)
					{
						p.Key.m_DestroyQueued = true;
						s_DestroyQueue.Add(p.Key);
					}
				}
			}
			int guard = 0;
			while (s_DestroyQueue.Count > 0 && guard++ < 1000)
			{
				Object[] queue = s_DestroyQueue.ToArray();
				s_DestroyQueue.Clear();
				foreach (Object o in queue)
					DestroyNow(o);
			}
		}

		internal static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if ((object)go == null)
			{
				Component c = target as Component;
				if (c != null)
					go = c.m_GameObject;
			}
			if ((object)go == null)
				return;
			Transform root = go.m_Transform.root;
			if ((object)root != (object)go.m_Transform)
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
			root.m_GameObject.m_DontDestroyOnLoad = true;
		}

		// ---- Instantiate ---------------------------------------------------------------------------

		internal static Object Instantiate(Object original, Transform parent, bool worldSpace, bool hasPose, Vector3 position, Quaternion rotation)
		{
			if ((object)original == null || original.m_Destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject sourceGo = original as GameObject;
			Component sourceComponent = original as Component;
			if ((object)sourceGo == null && sourceComponent != null)
				sourceGo = sourceComponent.m_GameObject;
			if ((object)sourceGo == null)
			{
				Object copy = original.CloneRaw();
				copy.m_Name = original.m_Name + "(Clone)";
				return copy;
			}

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject cloneRoot;
			BeginDefer();
			try
			{
				cloneRoot = CloneHierarchy(sourceGo, map, pairs);
				cloneRoot.m_Name = sourceGo.m_Name + "(Clone)";
				foreach (KeyValuePair<Component, Component> p in pairs)
					CopyComponentFields(p.Key, p.Value, map);

				Transform src = sourceGo.m_Transform;
				Transform dst = cloneRoot.m_Transform;
				if (hasPose)
				{
					if (parent != null)
						dst.SetParent(parent, false);
					dst.position = position;
					dst.rotation = rotation;
				}
				else if (parent != null)
				{
					if (worldSpace)
					{
						dst.position = src.position;
						dst.rotation = src.rotation;
						dst.SetParent(parent, true);
					}
					else
					{
						dst.SetParent(parent, false);
					}
				}
				else
				{
					dst.localPosition = src.position;
					dst.localRotation = src.rotation;
				}
				foreach (KeyValuePair<Component, Component> p in pairs)
				{
					MonoBehaviour mb = p.Value as MonoBehaviour;
					if (mb != null)
						RefreshBehaviour(mb);
				}
			}
			finally
			{
				EndDefer();
			}
			if (sourceComponent != null)
			{
				Object mapped;
				if (map.TryGetValue(sourceComponent, out mapped))
					return mapped;
				return null;
			}
			return cloneRoot;
		}

		static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject clone = new GameObject(source.m_Name);
			clone.m_ActiveSelf = source.m_ActiveSelf;
			clone.tag = source.tag;
			clone.layer = source.layer;
			map[source] = clone;
			Transform st = source.m_Transform;
			Transform ct = clone.m_Transform;
			ct.localPosition = st.localPosition;
			ct.localRotation = st.localRotation;
			ct.localScale = st.localScale;
			map[st] = ct;
			foreach (Component c in source.m_Components)
			{
				if (c is Transform || c.m_Destroyed)
					continue;
				Component copy = CreateComponentInstance(c.GetType());
				if (copy == null)
					continue;
				Behaviour sb = c as Behaviour;
				Behaviour cb = copy as Behaviour;
				if (sb != null && cb != null)
					cb.m_Enabled = sb.m_Enabled;
				Attach(clone, copy);
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in st.m_Children.ToArray())
			{
				if (child.m_GameObject.m_Destroyed)
					continue;
				GameObject childClone = CloneHierarchy(child.m_GameObject, map, pairs);
				childClone.m_Transform.m_Parent = ct;
				ct.m_Children.Add(childClone.m_Transform);
			}
			return clone;
		}

		// ---- field copy for Instantiate ------------------------------------------------------------
		// Scripts of the game: the fields the engine would serialize (public or [SerializeField], not
		// static/readonly/[NonSerialized]), with arrays, lists and [Serializable] classes copied deep and
		// references to objects of the cloned hierarchy pointed at the clones. Engine and library
		// stand-ins (this assembly): all their fields except events.

		static readonly Dictionary<Type, FieldInfo[]> s_FieldCache = new Dictionary<Type, FieldInfo[]>();
		static readonly Assembly s_StubAssembly = typeof(EngineCore).Assembly;

		static FieldInfo[] CopyableFields(Type type)
		{
			FieldInfo[] fields;
			if (s_FieldCache.TryGetValue(type, out fields))
				return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool engineType = t.Assembly == s_StubAssembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) && !engineType)
						continue;
					if (typeof(Delegate).IsAssignableFrom(f.FieldType))
						continue;
					if (engineType)
					{
						if (f.IsInitOnly)
							continue;
					}
					else
					{
						if (f.IsInitOnly)
							continue;
						if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
							continue;
						if (!IsSerializableType(f.FieldType, 0))
							continue;
					}
					list.Add(f);
				}
			}
			fields = list.ToArray();
			s_FieldCache[type] = fields;
			return fields;
		}

		static bool IsSerializableType(Type t, int depth)
		{
			if (depth > 8)
				return false;
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal))
				return true;
			if (typeof(Object).IsAssignableFrom(t))
				return true;
			// Jagged arrays such as int[][] and nested lists such as List<List<int>> pass this
			// check, on this line and the next, and Instantiate then deep-copies them. Unity's
			// serializer does not serialize nested containers, so on a clone made by the engine
			// such fields are not copied from the original.
			if (t.IsArray)
				return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), depth + 1);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return IsSerializableType(t.GetGenericArguments()[0], depth + 1);
			if (t.IsValueType)
				return t.Assembly == s_StubAssembly || IsMarkedSerializable(t);
			if (t.IsInterface || t.IsAbstract || t == typeof(object))
				return false;
			return IsMarkedSerializable(t) && !t.IsGenericType;
		}

		// A class or struct of the game (or a library) marked [Serializable]; framework types are not
		// serialized by the engine.
		static bool IsMarkedSerializable(Type t)
		{
			if (!t.IsDefined(typeof(SerializableAttribute), false))
				return false;
			string assembly = t.Assembly.GetName().Name;
			return !(assembly.StartsWith("System", StringComparison.Ordinal) || assembly == "mscorlib" || assembly == "netstandard");
		}

		static void CopyComponentFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in CopyableFields(src.GetType()))
			{
				object value = f.GetValue(src);
				f.SetValue(dst, CopyValue(value, f.DeclaringType.Assembly == s_StubAssembly, map, 0));
			}
		}

		static object CopyValue(object value, bool engineOwned, Dictionary<Object, Object> map, int depth)
		{
			if (value == null)
				return null;
			Object uo = value as Object;
			if ((object)uo != null)
			{
				Object mapped;
				return map.TryGetValue(uo, out mapped) ? mapped : uo;
			}
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string || value is decimal)
				return value;
			if (depth > 10)
				return value;
			Array array = value as Array;
			if (array != null)
			{
				if (array.Rank != 1)
					return engineOwned ? array.Clone() : value;
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), engineOwned, map, depth + 1), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)value;
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in list)
					copy.Add(CopyValue(item, engineOwned, map, depth + 1));
				return copy;
			}
			if (t.IsValueType)
			{
				if (t.Assembly == s_StubAssembly || t.IsPrimitive)
					return value;
				object boxed = value;
				CopySerializableFields(value, boxed, engineOwned, map, depth + 1);
				return boxed;
			}
			if (engineOwned)
			{
				IDictionary dict = value as IDictionary;
				if (dict == null || !t.IsGenericType || t.GetConstructor(Type.EmptyTypes) == null)
					return value;
				IDictionary copy = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry entry in dict)
					copy[entry.Key] = CopyValue(entry.Value, true, map, depth + 1);
				return copy;
			}
			if (!IsMarkedSerializable(t))
				return value;
			object instance;
			try
			{
				instance = Activator.CreateInstance(t, true);
			}
			catch (Exception)
			{
				instance = RuntimeHelpers.GetUninitializedObject(t);
			}
			CopySerializableFields(value, instance, engineOwned, map, depth + 1);
			return instance;
		}

		static void CopySerializableFields(object src, object dst, bool engineOwned, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = src.GetType(); t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
						continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
						continue;
					if (!IsSerializableType(f.FieldType, 0))
						continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), engineOwned, map, depth));
				}
			}
		}

		// ---- find ----------------------------------------------------------------------------------

		internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
		{
			bool wantGameObjects = type.IsAssignableFrom(typeof(GameObject));
			foreach (GameObject go in SceneGameObjects())
			{
				if (!includeInactive && !go.activeInHierarchy)
					continue;
				if (wantGameObjects)
					yield return go;
				foreach (Component c in go.m_Components.ToArray())
				{
					if (!c.m_Destroyed && type.IsInstanceOfType(c))
						yield return c;
				}
			}
		}

		internal static GameObject FindGameObject(string name)
		{
			if (name == null)
				return null;
			if (name.IndexOf('/') < 0)
			{
				foreach (GameObject go in SceneGameObjects())
				{
					if (go.m_Name == name && go.activeInHierarchy)
						return go;
				}
				return null;
			}
			bool rooted = name.StartsWith("/", StringComparison.Ordinal);
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			string rest = slash < 0 ? string.Empty : path.Substring(slash + 1);
			foreach (GameObject go in SceneGameObjects())
			{
				if (go.m_Name != first || (rooted && go.m_Transform.m_Parent != null))
					continue;
				Transform found = rest.Length == 0 ? go.m_Transform : go.m_Transform.Find(rest);
				if (found != null && found.m_GameObject.activeInHierarchy)
					return found.m_GameObject;
			}
			return null;
		}

		// ---- scenes --------------------------------------------------------------------------------

		internal static void RegisterScene(string name, Action builder)
		{
			if (!s_Scenes.ContainsKey(name))
				s_SceneOrder.Add(name);
			s_Scenes[name] = builder;
		}

		internal static void ClearScenes()
		{
			s_Scenes.Clear();
			s_SceneOrder.Clear();
		}

		internal static string SceneNameAt(int index)
		{
			return index >= 0 && index < s_SceneOrder.Count ? s_SceneOrder[index] : null;
		}

		// Application.LoadLevel: the load happens at the end of the current (or next) frame.
		internal static void RequestScene(string name)
		{
			s_PendingScene = name;
		}

		internal static void LoadSceneNow(string name)
		{
			s_PendingScene = null;
			Action builder;
			if (name == null || !s_Scenes.TryGetValue(name, out builder))
			{
				Debug.LogWarning("Scene '" + name + "' couldn't be loaded because it has not been registered with EngineHost.RegisterScene.");
				return;
			}
			foreach (GameObject go in SceneGameObjectsSnapshot())
			{
				if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_DontDestroyOnLoad)
					DestroyNow(go);
			}
			loadedLevelName = name;
			loadedLevel = s_SceneOrder.IndexOf(name);
			Time.s_LevelLoadTime = Time.s_Time;
			Compact();
			Build(builder);
		}

		// ---- frame loop ----------------------------------------------------------------------------

		internal static void Step(float dt)
		{
			if (s_InFrame)
				throw new InvalidOperationException("EngineHost.Step called from inside a frame.");
			s_InFrame = true;
			try
			{
				Time.BeginFrame(dt);
				Input.BeginFrame();
				RunStarts();

				float fixedDt = Time.fixedDeltaTime;
				int fixedSteps = 0;
				while (fixedDt > 0f && Time.s_FixedTime + fixedDt <= Time.s_Time + 1e-6f && fixedSteps < 50)
				{
					fixedSteps++;
					s_FixedStep++;
					Time.s_FixedTime += fixedDt;
					Time.s_InFixedStep = true;
					try
					{
						RunPhase(1);
						Physics.Simulate(fixedDt);
						StepFixedCoroutines();
					}
					finally
					{
						Time.s_InFixedStep = false;
					}
				}
				// After 50 fixed steps in one frame, the fixed clock jumps to the frame time. The
				// steps still owed are dropped rather than carried into the next frame. Unity
				// instead bounds this catch-up through Time.maximumDeltaTime, which caps how much
				// time one frame may advance, not the number of steps.
				if (fixedSteps == 50)
					Time.s_FixedTime = Time.s_Time;

				RunStarts();
				RunPhase(0);
				StepInvokes();
				StepCoroutines();
				RunPhase(2);
				ProcessDestroys();
				if (s_PendingScene != null)
					LoadSceneNow(s_PendingScene);
				Input.EndFrame();
			}
			finally
			{
				s_InFrame = false;
			}
			if (s_NeedCompact)
				Compact();
		}

		static int OrderOf(MonoBehaviour mb)
		{
			return EngineHost.ExecutionOrder.TryGetValue(mb.GetType(), out int order) ? order : 0;
		}

		static void RunStarts()
		{
			for (int round = 0; round < 20; round++)
			{
				bool any = false;
				// The scripts not started yet (a snapshot), in the script execution order, then in creation order.
				foreach (MonoBehaviour mb in System.Linq.Enumerable.OrderBy(s_Behaviours.FindAll(b => !b.m_Started), OrderOf))
				{
					if (mb.m_Started || !mb.m_OnEnableCalled || mb.m_Destroyed)
						continue;
					mb.m_Started = true;
					any = true;
					CallMessage(mb, "Start");
				}
				if (!any)
					return;
			}
		}

		// 0 = Update, 1 = FixedUpdate, 2 = LateUpdate
		static void RunPhase(int phase)
		{
			// Update, FixedUpdate and LateUpdate reach scripts in the order they were attached,
			// because that is the registry's order. Unity also applies the script execution order
			// to these three phases. In this stub, that order (OrderOf) is applied only to Start
			// and to the Awake/OnEnable calls held back by BeginDefer.
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (!mb.m_OnEnableCalled || !mb.m_Started || mb.m_Destroyed)
					continue;
				ResolveCalls(mb);
				Action call = phase == 0 ? mb.m_UpdateCall : phase == 1 ? mb.m_FixedUpdateCall : mb.m_LateUpdateCall;
				if (call != null)
					SafeCall(call, mb);
			}
		}

		static void Compact()
		{
			s_NeedCompact = false;
			s_GameObjects.RemoveAll(g => g.m_Destroyed);
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
			s_Coroutines.RemoveAll(c => c.m_Done);
			Physics.Compact();
		}

		// Sends a message with one argument (or none) to every live script, as the engine does for
		// OnApplicationPause / OnApplicationFocus / OnApplicationQuit.
		internal static void BroadcastToAll(string name, object arg, bool hasArg)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (mb.m_Destroyed || !IsLive(mb.m_GameObject))
					continue;
				if (hasArg)
					CallMessage(mb, name, arg);
				else
					CallMessage(mb, name);
			}
		}

		internal static void Reset()
		{
			foreach (GameObject go in SceneGameObjectsSnapshot())
			{
				if (!go.m_Destroyed && go.m_Transform.m_Parent == null)
					DestroyNow(go);
			}
			foreach (Coroutine co in s_Coroutines)
				co.m_Done = true;
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_DelayedDestroys.Clear();
			s_DestroyQueue.Clear();
			s_Pending.Clear();
			s_PendingSet.Clear();
			s_Destroying.Clear();
			s_DeferDepth = 0;
			s_PendingScene = null;
			s_FixedStep = 0;
			loadedLevelName = string.Empty;
			loadedLevel = -1;
			Compact();
		}

		internal static void ForgetAssets()
		{
			foreach (GameObject go in s_GameObjects.ToArray())
			{
				if (!go.m_Destroyed && go.IsAsset)
				{
					foreach (Transform t in Subtree(go.m_Transform))
					{
						foreach (Component c in t.m_GameObject.m_Components)
							c.m_Destroyed = true;
						t.m_GameObject.m_Destroyed = true;
					}
				}
			}
			Compact();
		}

		internal static void MarkAsset(GameObject go)
		{
			if (go.m_Transform.m_Parent != null)
				go.m_Transform.SetParent(null, true);
			go.m_IsAssetRoot = true;
			RefreshHierarchy(go);
		}
	}
}
