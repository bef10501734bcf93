/*
 * Handler contract for signals: each handler gets the emitted arguments as one object array.
 */
namespace DraneTro.Signals {
    public delegate void SignalHandler(params object[] args);

    public interface ISignal {
        void Connect(SignalHandler handler, int priority = 0);
        void ConnectOnce(SignalHandler handler, int priority = 0);
        void Disconnect(SignalHandler handler);
    }
}
