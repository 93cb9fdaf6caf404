/*
 * Records one connection error: the device, a message and the connection state before the error,
 * all set once and read only through the interface.
 */
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.Com
{
    public class ConnectionError : IConnectionError
    {
        private readonly IDevice _device;
        private readonly string _message;
        private readonly ConnectionState _oldState;
        ConnectionState IConnectionError.OldState => _oldState;
        IDevice IConnectionError.Device => _device;
        string IConnectionError.Message => _message;

        public ConnectionError(IDevice device, string message, ConnectionState oldState)
        {
            _device = device;
            _message = message.ToNotNull();
            _oldState = oldState;
        }

        public override string ToString()
        {
            // Renders as {'device', state, 'message'}, using the device's own ToString.
            return "{'" + _device + "', " + _oldState + ", '" + _message + "'}";
        }
    }
}
