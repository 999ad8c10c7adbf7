// Stand-in for the Unity engine's Debug and its logger (all output to standard error).
using System;

namespace UnityEngine
{
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public interface ILogger
	{
		bool logEnabled { get; set; }
		LogType filterLogType { get; set; }
		bool IsLogTypeAllowed(LogType logType);
		void Log(LogType logType, object message);
		void Log(LogType logType, string tag, object message);
		void Log(string tag, object message);
		void LogException(Exception exception);
	}

	public class Logger : ILogger
	{
		public bool logEnabled { get; set; } = true;
		public LogType filterLogType { get; set; } = LogType.Log;
		public bool IsLogTypeAllowed(LogType logType) { return logEnabled && (logType == LogType.Exception || (filterLogType != LogType.Exception && logType <= filterLogType)); }
		public void Log(LogType logType, object message) { Write(logType, null, message); }
		public void Log(LogType logType, string tag, object message) { Write(logType, tag, message); }
		public void Log(string tag, object message) { Write(LogType.Log, tag, message); }
		public void LogException(Exception exception) { Write(LogType.Exception, null, exception); }
		void Write(LogType logType, string tag, object message)
		{
			if (!IsLogTypeAllowed(logType)) return;
			string prefix = logType == LogType.Log ? "" : logType + ": ";
			Console.Error.WriteLine(prefix + (tag == null ? "" : tag + ": ") + (message ?? "Null"));
		}
	}

	public static class Debug
	{
		public static ILogger unityLogger { get; } = new Logger();
		public static ILogger logger { get { return unityLogger; } }

		public static void Log(object message) { unityLogger.Log(LogType.Log, message); }
		/// <summary>
		/// The context object is dropped in this stub, so the output names no object; Unity uses
		/// the context to link the message to that object in the Editor console.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogFormat(Object context, string format, params object[] args) { LogFormat(format, args); }
		public static void LogWarning(object message) { unityLogger.Log(LogType.Warning, message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
		public static void LogWarningFormat(Object context, string format, params object[] args) { LogWarningFormat(format, args); }
		public static void LogError(object message) { unityLogger.Log(LogType.Error, message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
		public static void LogErrorFormat(Object context, string format, params object[] args) { LogErrorFormat(format, args); }
		public static void LogException(Exception exception) { unityLogger.LogException(exception); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }
	}
}
