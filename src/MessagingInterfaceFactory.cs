/*
 * Creates a GameObject named after T, adds a T component to it and parents it under the given
 * object when non-null.
 */
using System;
using UnityEngine;

public class MessagingInterfaceFactory<T> where T : IMessagingInterface
{
	public static T Create(GameObject parent)
	{
		Type type = typeof(T);
		GameObject interfaceGameObject = new GameObject(type.Name);

		T messageInterface = interfaceGameObject.AddComponent<T>();

		if (parent != null)
		{
			interfaceGameObject.transform.parent = parent.transform;
		}

		return messageInterface;
	}
}
