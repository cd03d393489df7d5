// Stand-in for UnityEngine.Debug and LogType: logs go to Runtime.LogHandler (or standard error) and to Application.logMessageReceived.
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Debug
	{
		static readonly object s_Lock = new object();

		public static void Log(object message) { Write(message, LogType.Log); }
		/// <summary>
		/// The context object is dropped. Unity uses it to link the message to that object in the
		/// editor.
		/// </summary>
		public static void Log(object message, Object context) { Write(message, LogType.Log); }
		public static void LogWarning(object message) { Write(message, LogType.Warning); }
		public static void LogWarning(object message, Object context) { Write(message, LogType.Warning); }
		public static void LogError(object message) { Write(message, LogType.Error); }
		public static void LogError(object message, Object context) { Write(message, LogType.Error); }

		public static void LogException(Exception exception)
		{
			Emit(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
		}

		public static void LogException(Exception exception, Object context) { LogException(exception); }

		public static void Assert(bool condition) { if (!condition) Write("Assertion failed", LogType.Assert); }
		public static void Assert(bool condition, object message) { if (!condition) Write(message, LogType.Assert); }

		static void Write(object message, LogType type)
		{
			// Only errors and asserts carry a stack trace here. Unity by default attaches one to
			// plain logs and warnings as well.
			string trace = type == LogType.Error || type == LogType.Assert ? Environment.StackTrace : "";
			Emit(message == null ? "Null" : message.ToString(), trace, type);
		}

		static void Emit(string message, string trace, LogType type)
		{
			lock (s_Lock) {
				Action<string, string, LogType> handler = Runtime.LogHandler;
				if (handler != null) handler(message, trace, type);
				else Console.Error.WriteLine("[" + type + "] " + message + (type == LogType.Exception ? "\n" + trace : ""));
				Application.RaiseLog(message, trace, type);
			}
		}
	}
}
