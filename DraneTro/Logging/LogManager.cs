/*
 * Holds the process-wide factory that hands out named ILog instances, naming each logger after the
 * type's short Name. Until a factory is assigned, or whenever null is assigned, a factory
 * returning one shared do-nothing logger is used. Callers therefore never get a null logger.
 */
using System;

namespace DraneTro.Logging {
    public static class LogManager {
        /// <summary>
        /// Changing the factory affects only later GetLogger calls; loggers already handed out keep
        /// coming from the old factory.
        /// </summary>
        public static ILogFactory factory {
            get {
                return m_factory;
            }
            set {
                m_factory = value ?? new EmptyLogFactory();
            }
        }

        public static ILog GetLogger<T>() {
            return GetLogger(typeof(T));
        }

        public static ILog GetLogger(Type type) {
            return GetLogger(type.Name);
        }

        public static ILog GetLogger(string name) {
            return factory.GetLogger(name);
        }

        static ILogFactory m_factory = new EmptyLogFactory();
    }

    /// <summary>
    /// Null-object logger: every level reports disabled and every write is ignored.
    /// </summary>
    sealed class EmptyLog : ILog {
        public bool isDebugEnabled {
            get {
                return false;
            }
        }

        public bool isErrorEnabled {
            get {
                return false;
            }
        }

        public bool isWarnEnabled {
            get {
                return false;
            }
        }

        public void Debug(object obj) {
        }

        public void DebugFormat(string format, params object[] args) {
        }

        public void Error(object obj) {
        }

        public void ErrorFormat(string format, params object[] args) {
        }

        public void Warn(object obj) {
        }

        public void WarnFormat(string format, params object[] args) {
        }
    }

    /// <summary>
    /// Returns the same EmptyLog for any name, so getting a logger allocates nothing.
    /// </summary>
    sealed class EmptyLogFactory : ILogFactory {
        public ILog GetLogger(string name) {
            return m_emptyLog;
        }

        static readonly EmptyLog m_emptyLog = new EmptyLog();
    }
}
