// Stand-in for the Unity engine, written to run these scripts without Unity.
using System;
using System.IO;

namespace UnityEngine {
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public interface ILogger {
        bool logEnabled { get; set; }
        LogType filterLogType { get; set; }
        bool IsLogTypeAllowed(LogType logType);
        void Log(LogType logType, object message);
        void Log(LogType logType, string tag, object message);
        void LogFormat(LogType logType, string format, params object[] args);
        void LogException(Exception exception);
    }

    sealed class StubLogger : ILogger {
        public bool logEnabled { get; set; } = true;
        public LogType filterLogType { get; set; } = LogType.Log;
        public bool IsLogTypeAllowed(LogType logType) => logEnabled && (logType == LogType.Exception || logType <= filterLogType);
        public void Log(LogType logType, object message) { if (IsLogTypeAllowed(logType)) Debug.Write(logType, message?.ToString() ?? "Null", null); }
        public void Log(LogType logType, string tag, object message) => Log(logType, (object)(tag + ": " + (message ?? "Null")));
        public void LogFormat(LogType logType, string format, params object[] args) => Log(logType, (object)string.Format(format, args));
        public void LogException(Exception e) {
            if (logEnabled) Debug.Write(LogType.Exception, e.GetType().Name + ": " + e.Message, e.StackTrace ?? "");
        }
    }

    public static class Debug {
        public static ILogger unityLogger { get; } = new StubLogger();
        /// <summary>
        /// Always true here; Unity gives false in a non-development player build.
        /// </summary>
        public static bool isDebugBuild => true;
        public static void Log(object message) => unityLogger.Log(LogType.Log, message);
        public static void LogFormat(string format, params object[] args) => unityLogger.LogFormat(LogType.Log, format, args);
        public static void LogWarning(object message) => unityLogger.Log(LogType.Warning, message);
        public static void LogWarningFormat(string format, params object[] args) => unityLogger.LogFormat(LogType.Warning, format, args);
        public static void LogError(object message) => unityLogger.Log(LogType.Error, message);
        public static void LogErrorFormat(string format, params object[] args) => unityLogger.LogFormat(LogType.Error, format, args);
        public static void LogException(Exception exception) => unityLogger.LogException(exception);
        /// <summary>
        /// The context object is ignored; in Unity it only links the console entry to that object.
        /// </summary>
        public static void LogException(Exception exception, Object context) => LogException(exception);

        internal static void Write(LogType type, string message, string stackTrace) {
            stackTrace ??= type == LogType.Log ? "" : new System.Diagnostics.StackTrace(3, false).ToString();
            if (Host.echoLog) Console.Out.WriteLine(type == LogType.Log ? message : type == LogType.Exception ? message + "\n" + stackTrace : type + ": " + message);
            Application.Raise(message, stackTrace, type);
        }
    }

    public static class Application {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static event Action quitting;
        public static string version { get; set; } = "1.0";
        public static string identifier { get; set; } = "com.dranetro.game";
        public static int targetFrameRate { get; set; } = -1;

        public static string persistentDataPath {
            get {
                // Unlike Unity, whose path is fixed per platform and app, the GAME_DATA_PATH
                // environment variable chooses the folder here, and the folder is created on each
                // read.
                var path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DraneTro", "game");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit() => Host.Quit();
        public static void OpenURL(string url) {
            Host.openedUrls.Add(url);
            Debug.Log("OpenURL: " + url);
        }

        internal static void RaiseQuitting() => quitting?.Invoke();
        internal static void Raise(string message, string stackTrace, LogType type) {
            var handlers = logMessageReceived;
            if (handlers == null) return;
            foreach (LogCallback h in handlers.GetInvocationList())
                try { h(message, stackTrace, type); } catch (Exception) { }
        }
    }
}
