using System.Collections.Generic;
using System.Net;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Com.Modbus
{
    /// <summary>
    /// Represents a modbus gateway service configuration (parameter) object.
    /// </summary>
    public class ModbusGatewayServiceParameter : IModbusGatewayServiceParameter
    {
        private readonly (IPAddress, TcpPort, int)[] _enabledData;

        private readonly Dictionary<byte, IDevice> _mappingTable;
        private System.Func<IDevice, bool> _isConnectionFailedPredicate;

        IReadOnlyCollection<(IPAddress, TcpPort, int)> IModbusGatewayServiceParameter.EndPoints => _enabledData;

        /// <summary>
        /// Every endpoint is reported with exactly one connection.
        /// </summary>
        int IModbusGatewayServiceParameter.NumberOfConnections => 1;

        Dictionary<byte, IDevice> IModbusGatewayServiceParameter.MappingTable => _mappingTable;
        /// <summary>
        /// Reports false when no predicate has been set.
        /// </summary>
        bool IModbusGatewayServiceParameter.IsConnectionFailed(IDevice device) =>
            _isConnectionFailedPredicate?.Invoke(device) ?? default(bool);

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="enabledData"></param>
        public ModbusGatewayServiceParameter(params (IPAddress, TcpPort, int)[] enabledData)
        {
            // The array reference is stored as passed, so changes made by the caller to that array
            // show up in EndPoints.
            _enabledData = enabledData;

            _mappingTable = new Dictionary<byte, IDevice>(2);
        }

        /// <summary>
        /// Adds a mapping of a unit identifier to a device.
        /// </summary>
        /// <param name="unitIdentifier"></param>
        /// <param name="device"></param>
        public IModbusGatewayServiceParameter AddMapping(byte unitIdentifier, IDevice device)
        {
            // The broadcast unit identifier is silently ignored and is never mapped to a device.
            // The call still returns this, so chaining continues.
            if (unitIdentifier != ModbusAddress.Broadcast.ToByte())
            {
                // Mapping the same identifier again replaces the previous device.
                _mappingTable[unitIdentifier] = device;
            }
            return this;
        }

        /// <summary>
        /// Sets the predicate used while processing modues to determine if a modbus connection to a device failed.
        /// </summary>
        /// <param name="predicate">The predicate to set.</param>
        public void SetIsConnectionFailed(System.Func<IDevice, bool> predicate)
        {
            // Passing null clears the predicate, and IsConnectionFailed then reports false.
            _isConnectionFailedPredicate = predicate;
        }
    }
}
