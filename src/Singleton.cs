using UnityEngine;

/// <summary>
/// Singleton.
/// Magical Singleton. Make a class singleton (stores the instance in static so
/// any other object can access it), without adding line of codes (Call in fire and forget fashion). Most Importantly this makes the object global
/// and there is no need destroy() when changing scene IF you have added the code for destroying the duplicate Singleton it in InstanceController.
/// By making the object Singleton , you are telling the other object that "you know what? This object here is the most legit in town.".
/// Ex:To access the methods in the class GameController,add "GameController.instance." before the method / property name
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	/// <summary>
	/// Cached after the first lookup. Unity's overloaded == also treats a destroyed object as null,
	/// so the next access looks it up again.
	/// </summary>
	private static T _instance;
	
	public static T instance {
		get {
			if (_instance == null) {
				_instance = InstanceController.GetInstance (typeof(T)) as T;
			}
			
			return _instance;
		}
	}
	
	protected virtual void Awake ()
	{
		// Each subclass that overrides Awake must call base.Awake, or the instance is never
		// registered and instance cannot find it.
		InstanceController.RegisterInstance (this);
	}
}
