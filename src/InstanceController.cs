using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Registry behind Singleton&lt;T&gt;. Each singleton registers itself in Awake, and that instance
/// is the one returned. A type with none registered yet is looked up in the scene, and if the scene
/// has none, one is created on a new object that is kept across scene loads, so models that no
/// scene holds exist on first use. A second instance of a type does not replace the first: it is
/// destroyed. Once the application is quitting nothing is created any more.
/// Singletons live as long as the game runs, so one that has been destroyed means the scene is being
/// torn down: its type is then only looked up in the scene, not created again, until a singleton of
/// the next scene registers. This keeps OnDestroy/OnDisable handlers that reach for a singleton from
/// creating new objects in the middle of a teardown.
/// </summary>
public static class InstanceController
{
	/// <summary>
	/// Set by GameController.RestartGame before the scene is left and cleared by LoadingScene, so
	/// objects torn down in between cannot create new singletons.
	/// </summary>
	public static bool applicationIsQuitting;

	/// <summary>
	/// Keyed by the T of Singleton&lt;T&gt;, so a subclass of a singleton is found under its base
	/// singleton type.
	/// </summary>
	private static Dictionary<Type, MonoBehaviour> instances = new Dictionary<Type, MonoBehaviour>();

	/// <summary>
	/// Types whose registered instance has been destroyed since the last registration.
	/// </summary>
	private static HashSet<Type> destroyedTypes = new HashSet<Type>();

	/// <summary>
	/// Called from Singleton.Awake. A destroyed entry is replaced; a living one stays and the newcomer
	/// is destroyed.
	/// </summary>
	public static void RegisterInstance(MonoBehaviour instance)
	{
		if (instance == null)
		{
			return;
		}

		Type type = GetSingletonType(instance.GetType());
		MonoBehaviour registered;
		if (instances.TryGetValue(type, out registered) && registered != null && registered != instance)
		{
			Debug.LogWarning("InstanceController: a second " + type.Name + " was found on " + instance.gameObject.name + " and is destroyed; the first one stays.");
			UnityEngine.Object.Destroy(instance);
			return;
		}

		// A singleton waking up means a scene is being built, so the teardown is over: the types
		// whose instances died in it count as never registered again.
		List<Type> deadTypes = new List<Type>();
		foreach (KeyValuePair<Type, MonoBehaviour> pair in instances)
		{
			if (pair.Value == null)
			{
				deadTypes.Add(pair.Key);
			}
		}
		foreach (Type deadType in deadTypes)
		{
			instances.Remove(deadType);
		}
		destroyedTypes.Clear();

		instances[type] = instance;
	}

	/// <summary>
	/// Returns the registered instance of type, else the one in the scene, else a new one on its
	/// own object. Returns null when none exists and the application is quitting or the type's
	/// instance has been destroyed in a teardown.
	/// </summary>
	public static MonoBehaviour GetInstance(Type type)
	{
		MonoBehaviour registered;
		if (instances.TryGetValue(type, out registered))
		{
			if (registered != null)
			{
				return registered;
			}
			// Destroyed since it registered: look it up again.
			instances.Remove(type);
			destroyedTypes.Add(type);
		}

		MonoBehaviour found = UnityEngine.Object.FindObjectOfType(type) as MonoBehaviour;
		if (found != null)
		{
			instances[type] = found;
			return found;
		}

		if (applicationIsQuitting || destroyedTypes.Contains(type))
		{
			return null;
		}

		GameObject singletonObject = new GameObject(type.Name);
		UnityEngine.Object.DontDestroyOnLoad(singletonObject);
		// AddComponent runs Awake, whose base.Awake registers the new instance; a lookup from inside
		// that Awake finds the component in the scene already.
		MonoBehaviour created = singletonObject.AddComponent(type) as MonoBehaviour;
		if (created != null && !instances.ContainsKey(type))
		{
			instances[type] = created;
		}
		return created;
	}

	/// <summary>
	/// The T of the Singleton&lt;T&gt; that type derives from, or type itself when it has none.
	/// </summary>
	private static Type GetSingletonType(Type type)
	{
		for (Type t = type; t != null; t = t.BaseType)
		{
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Singleton<>))
			{
				return t.GetGenericArguments()[0];
			}
		}
		return type;
	}
}
