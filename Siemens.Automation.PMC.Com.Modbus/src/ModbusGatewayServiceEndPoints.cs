/*
 * Keeps the set of active gateway endpoints so they can be looked up, enumerated and closed by
 * interface id. Adding an endpoint constructs it, which starts its listener. Closing stops
 * matching endpoints and takes them out of the set, and an id of zero or less matches all of them.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Com.Modbus
{
    /// <summary>
    /// Manages a <see cref="ModbusGatewayServiceEndPoint"/> collection.
    /// </summary>
    public class ModbusGatewayServiceEndPoints : IEnumerable<ModbusGatewayServiceEndPoint>, IDisposable
    {
        /// <summary>
        /// Each endpoint is used as its own key, so the dictionary works as a thread-safe set.
        /// </summary>
        private readonly ConcurrentDictionary<ModbusGatewayServiceEndPoint, ModbusGatewayServiceEndPoint>
            _endPoints = new ConcurrentDictionary<ModbusGatewayServiceEndPoint, ModbusGatewayServiceEndPoint>();

        /// <summary>
        /// Gets the ports of the managed endpoints.
        /// </summary>
        public IEnumerable<TcpPort> Ports => _endPoints.Values.Select(x => x.Port);

        /// <inheritdoc />
        public void Dispose()
        {
            // -1 is not a positive id, so disposing closes and removes every endpoint.
            Close(-1);
        }
        
        /// <inheritdoc />
        public IEnumerator<ModbusGatewayServiceEndPoint> GetEnumerator()
        {
            return _endPoints.Values.GetEnumerator();
        }

        /// <inheritdoc />
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Adds an endpoint.
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <param name="port"></param>
        /// <param name="interfaceId"></param>
        /// <param name="numberOfConnections"></param>
        /// <returns></returns>
        public ModbusGatewayServiceEndPoint Add(IPAddress ipAddress, TcpPort port, int interfaceId, int numberOfConnections)
        {
            // The key is a freshly built endpoint, so this always adds; its listener is already
            // running when it is returned.
            return _endPoints.AddOrUpdate(
                new ModbusGatewayServiceEndPoint(ipAddress, port, interfaceId, numberOfConnections),
                x => x,
                (x, y) => x);
        }

        /// <summary>
        /// Closes the associated endpoint.
        /// </summary>
        /// <param name="interfaceIds"></param>
        public void Close(int[] interfaceIds)
        {
            // Each id is handled on its own, so a repeated id does no more than the first one.
            foreach (var interfaceId in interfaceIds)
            {
                Close(interfaceId);
            }
        }

        /// <summary>
        /// Closes the associated endpoint.
        /// </summary>
        /// <param name="interfaceId"></param>
        public void Close(int interfaceId)
        {
            Func<ModbusGatewayServiceEndPoint, bool> predicate;
            // Only positive ids select by interface; zero or a negative value selects all
            // endpoints.
            if (interfaceId > 0)
            {
                predicate = x => x.InterfaceId == interfaceId;
            }
            else
            {
                predicate = x => true;
            }

            // The matches are copied first so that removing entries does not disturb the
            // enumeration.
            foreach (var endPoint in _endPoints.Values.Where(predicate).ToArray())
            {
                endPoint.Close();
                _endPoints.TryRemove(endPoint, out var _);
            }
        }
    }
}
