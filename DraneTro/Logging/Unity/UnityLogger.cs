/*
 * Adapts ILog to Unity's ILogger. Each message is tagged with the logger's name, and debug, warn
 * and error map to LogType Log, Warning and Error. The enabled checks read the creating factory's
 * level on every call, so changing that factory's logType also affects loggers already created.
 */
using UnityEngine;

namespace DraneTro.Logging.Unity {
    class UnityLogger : ILog {
        public bool isDebugEnabled {
            get {
                return m_factory.isDebugEnabled;
            }
        }

        public bool isWarnEnabled {
            get {
                return m_factory.isWarnEnabled;
            }
        }

        public bool isErrorEnabled {
            get {
                return m_factory.isErrorEnabled;
            }
        }

        public UnityLogger(UnityLoggerFactory factory, ILogger unityLogger, string name) {
            m_factory = factory;
            m_unityLogger = unityLogger;
            m_name = name;
        }

        public void Debug(object obj) {
            if(!isDebugEnabled)
                return;
            m_unityLogger.Log(LogType.Log, m_name, obj);
        }

        /// <summary>
        /// The check comes before string.Format, so a disabled level never pays for formatting. The
        /// inner Debug call repeats the check, which costs only a comparison.
        /// </summary>
        public void DebugFormat(string format, params object[] args) {
            if(!isDebugEnabled)
                return;
            Debug(string.Format(format, args));
        }

        public void Warn(object obj) {
            if(!isWarnEnabled)
                return;
            m_unityLogger.Log(LogType.Warning, m_name, obj);
        }

        public void WarnFormat(string format, params object[] args) {
            if(!isWarnEnabled)
                return;
            Warn(string.Format(format, args));
        }

        public void Error(object obj) {
            if(!isErrorEnabled)
                return;
            m_unityLogger.Log(LogType.Error, m_name, obj);
        }

        public void ErrorFormat(string format, params object[] args) {
            if(!isErrorEnabled)
                return;
            Error(string.Format(format, args));
        }

        /// <summary>
        /// Kept so the level checks follow the factory's current logType instead of a copy taken at
        /// construction.
        /// </summary>
        readonly UnityLoggerFactory m_factory;
        readonly ILogger m_unityLogger;
        readonly string m_name;
    }
}
