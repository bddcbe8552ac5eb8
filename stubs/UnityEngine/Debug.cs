// Stand-in for UnityEngine.Debug and UnityEngine.LogType: log lines go to the host's hook
// (EngineHost.OnLog), to the callbacks the game registers (Application.RegisterLogCallback) and to
// standard error; logged exceptions are kept in EngineHost.LoggedExceptions.
using System;
using System.Linq;

namespace UnityEngine
{
	public enum LogType
	{
		Error = 0,
		Assert = 1,
		Warning = 2,
		Log = 3,
		Exception = 4
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Write(LogType.Log, message, null);
		}

		public static void Log(object message, Object context)
		{
			Write(LogType.Log, message, context);
		}

		public static void LogWarning(object message)
		{
			Write(LogType.Warning, message, null);
		}

		public static void LogWarning(object message, Object context)
		{
			Write(LogType.Warning, message, context);
		}

		public static void LogError(object message)
		{
			Write(LogType.Error, message, null);
		}

		public static void LogError(object message, Object context)
		{
			Write(LogType.Error, message, context);
		}

		public static void LogException(Exception exception)
		{
			LogException(exception, null);
		}

		public static void LogException(Exception exception, Object context)
		{
			if (exception == null)
				return;
			EngineHost.RecordException(exception);
			string condition = exception.GetType().Name + ": " + exception.Message;
			// The game's frames only, as the engine gives them: the reflection frames that call a message
			// differ between the first call and later ones, and would make one exception look like several.
			string stackTrace = string.Join("\n", (exception.StackTrace ?? string.Empty).Split('\n').Where(line => !line.Contains(" System.Reflection.") && !line.Contains(" System.RuntimeMethodHandle.") && !line.Contains(" InvokeStub_")));
			Emit(LogType.Exception, condition, stackTrace);
		}

		static void Write(LogType type, object message, Object context)
		{
			string text = message == null ? "Null" : message.ToString();
			Emit(type, text, string.Empty);
		}

		static bool s_Emitting;

		static void Emit(LogType type, string condition, string stackTrace)
		{
			EngineHost.EmitLog(type, condition, stackTrace);
			if (s_Emitting)
				return;
			s_Emitting = true;
			try
			{
				Application.RaiseLogCallbacks(condition, stackTrace, type);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("[Exception in log callback] " + e);
			}
			finally
			{
				s_Emitting = false;
			}
		}
	}
}
