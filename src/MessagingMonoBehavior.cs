using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Base for scripts that take background messages. While enabled it listens to
/// BackgroundMessageController and hands each message to the methods shaped
/// void X(BackgroundMessageInTypes type, Message message) that carry AcceptMessage (inbound
/// messages) or AcceptCallback (replies to requests) with that channel type, and, when they also
/// carry AcceptType, list the message's Type.
/// </summary>
public class MessagingMonoBehavior : MonoBehaviour
{
	protected virtual void OnEnable()
	{
		BackgroundMessageController controller = Singleton<BackgroundMessageController>.instance;
		controller.OnNewMessageReceived += NewMessageReceived;
		controller.OnCallbackReceived += CallbackReceived;
	}

	protected virtual void OnDisable()
	{
		BackgroundMessageController controller = Singleton<BackgroundMessageController>.instance;
		if (controller != null)
		{
			controller.OnNewMessageReceived -= NewMessageReceived;
			controller.OnCallbackReceived -= CallbackReceived;
		}
	}

	private void NewMessageReceived(BackgroundMessageInTypes type, Message message)
	{
		Dispatch(false, type, message);
	}

	private void CallbackReceived(BackgroundMessageInTypes type, Message message)
	{
		Dispatch(true, type, message);
	}

	private void Dispatch(bool isCallback, BackgroundMessageInTypes type, Message message)
	{
		MethodInfo[] methods = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		for (int i = 0; i < methods.Length; i++)
		{
			BackgroundMessageInTypes[] channels = null;
			if (isCallback)
			{
				AcceptCallback accept = (AcceptCallback)Attribute.GetCustomAttribute(methods[i], typeof(AcceptCallback));
				if (accept != null) channels = accept.AllowedTypes;
			}
			else
			{
				AcceptMessage accept = (AcceptMessage)Attribute.GetCustomAttribute(methods[i], typeof(AcceptMessage));
				if (accept != null) channels = accept.AllowedTypes;
			}
			if (channels == null || Array.IndexOf(channels, type) < 0)
			{
				continue;
			}

			AcceptType acceptType = (AcceptType)Attribute.GetCustomAttribute(methods[i], typeof(AcceptType));
			if (acceptType != null && Array.IndexOf(acceptType.AllowedTypes, message.Type) < 0)
			{
				continue;
			}

			try
			{
				methods[i].Invoke(this, new object[] { type, message });
			}
			catch (TargetInvocationException e)
			{
				// One failing handler is logged and the others still get the message.
				Debug.LogError(e.InnerException);
			}
		}
	}
}
