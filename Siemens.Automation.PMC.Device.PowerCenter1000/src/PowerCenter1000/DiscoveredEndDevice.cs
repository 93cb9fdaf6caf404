/*
 * Holds what is known about one end-device slot: its address, state, identity data, Zigbee MAC and
 * project device. Equality and hashing depend only on the MAC bytes. The class also serves as its
 * own IEqualityComparer.
 */
using System.Linq;
using Siemens.Automation.PMC.Core.Project;
using System.Collections.Generic;
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Device.PowerCenter1000
{
    public class DiscoveredEndDevice : IEqualityComparer<DiscoveredEndDevice>
    {
        public int ModbusAddress { get; set; }
        public EndDeviceSlotState State { get; set; }
        public string OrderNumber { get; set; }
        public string SerialNumber { get; set; }
        public byte[] ZigbeeMAC { get; set; }
        public TypeId DeviceType { get; set; }
        public string PlantIdentifier { get; set; }
        public IDevice Device { get; set; }
        /// <summary>
        /// Addresses start at 1, so the default of 0 means no slot has been assigned yet.
        /// </summary>
        public bool IsModbusAddressSet => ModbusAddress > 0;

        public bool Equals(DiscoveredEndDevice other)
        {
            // Equality compares contents, so separate arrays with the same bytes count as equal.
            // If either MAC is null the result is false, even for the same instance.
            return (other?.ZigbeeMAC != null && ZigbeeMAC != null &&
                    ZigbeeMAC.SequenceEqual(other.ZigbeeMAC));
        }

        public override bool Equals(object item)
        {
            if (item == null)
            {
                return false;
            }
            var endDevice = item as DiscoveredEndDevice;
            return (endDevice != null && Equals(endDevice));
        }

        public override int GetHashCode()
        {
            if (ZigbeeMAC == null)
            {
                return 0;
            }
            unchecked
            {
                // Consistent with Equals because it hashes the bytes in order. For example, MAC
                // {1,2} gives 17*31+1=528, then 528*31+2=16370; unchecked lets long MACs wrap
                // instead of throwing.
                var hash = 17;
                foreach (var b in ZigbeeMAC)
                {
                    hash = hash * 31 + b;
                }
                return hash;
            }
        }

        bool IEqualityComparer<DiscoveredEndDevice>.Equals(DiscoveredEndDevice x, DiscoveredEndDevice y)
        {
            // Returns false when either argument is null.
            return x != null && x.Equals(y);
        }

        int IEqualityComparer<DiscoveredEndDevice>.GetHashCode(DiscoveredEndDevice obj)
        {
            // Throws NullReferenceException for a null argument.
            return obj.GetHashCode();
        }
    }
}
