/*
 * A debug-level logging shortcut: Log joins its arguments with spaces, and LogFormat fills format
 * placeholders.
 */
using DraneTro.Logging;

namespace Assets.game
{
	static class D
	{
		private static readonly ILog m_log = LogManager.GetLogger("D");

		public static void Log(params object[] args) => m_log.Debug(string.Join(" ", args));

		public static void LogFormat(string format, params object[] args) => m_log.DebugFormat(format, args);
	}
}
