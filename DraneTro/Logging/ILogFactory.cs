/*
 * Gives the ILog for a given logger name.
 */
namespace DraneTro.Logging {
    public interface ILogFactory {
        ILog GetLogger(string name);
    }
}
