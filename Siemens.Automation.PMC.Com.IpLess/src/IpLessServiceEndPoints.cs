/*
 * Keeps the thread-safe table of MAC addresses the IP-less service answers for, each mapped to the
 * parameter object that supplies its data; the empty MAC acts as a wildcard entry.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Com.IpLess
{
    public class IpLessServiceEndPoints
    {
        private readonly ConcurrentDictionary<MacAddress, IIpLessServiceParameter> _endPoints =
            new ConcurrentDictionary<MacAddress, IIpLessServiceParameter>();

        public bool IsEmpty => _endPoints.IsEmpty;

        public void Add(IIpLessServiceParameter parameter)
        {
            foreach (var key in parameter.MacAddresses)
            {
                // A later Add for the same MAC replaces the earlier parameter.
                _endPoints.AddOrUpdate(key, parameter, (x, y) => parameter);
            }
        }

        public void Close(MacAddress[] macAddresses)
        {
            foreach (var macAddress in macAddresses)
            {
                // The empty MAC clears every entry and ends the loop, so the remaining addresses
                // in the array are not processed.
                if (macAddress.IsEmpty)
                {
                    _endPoints.Clear();
                    break;
                }

                _endPoints.TryRemove(macAddress, out _);
            }
        }

        public IEnumerable<MacAddress> Get()
        {
            return _endPoints.Keys;
        }

        /// <summary>
        /// An unregistered MAC returns the wildcard's parameter when MacAddress.Empty is
        /// registered; the result is null only when neither entry exists.
        /// </summary>
        public IIpLessServiceParameter Get(MacAddress macAddress)
        {
            if (!_endPoints.TryGetValue(macAddress, out var endpoint))
            {
                _endPoints.TryGetValue(MacAddress.Empty, out endpoint);
            }

            return endpoint;
        }

        public bool IsServiceEnabled(MacAddress macAddress)
        {
            if (_endPoints.ContainsKey(MacAddress.Empty))
            {
                return true;
            }

            return _endPoints.ContainsKey(macAddress);
        }
    }
}
