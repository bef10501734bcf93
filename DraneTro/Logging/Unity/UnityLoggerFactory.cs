/*
 * Creates UnityLogger instances that write to Debug.unityLogger, filtered by this factory's
 * minimum level. Each GetLogger call returns a new logger object.
 */
using UnityEngine;

namespace DraneTro.Logging.Unity {
    public class UnityLoggerFactory : ILogFactory {
        /// <summary>
        /// Declaration order is the severity threshold: a level is enabled when logType is at or
        /// below it. Warn therefore enables warnings and errors, and None disables all three.
        /// </summary>
        public enum LogType {
            Debug,
            Warn,
            Error,
            None,
        }

        public LogType logType {
            get {
                return m_logType;
            }
            set {
                m_logType = value;
            }
        }

        public bool isDebugEnabled {
            get {
                return m_logType <= LogType.Debug;
            }
        }

        public bool isWarnEnabled {
            get {
                return m_logType <= LogType.Warn;
            }
        }

        public bool isErrorEnabled {
            get {
                return m_logType <= LogType.Error;
            }
        }

        public ILog GetLogger(string name) {
            return new UnityLogger(this, Debug.unityLogger, name);
        }

        LogType m_logType = LogType.Debug;
    }
}
