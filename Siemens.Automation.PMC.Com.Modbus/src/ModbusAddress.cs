/*
 * Holds a Modbus unit address as an int with value equality, so two instances with the same number
 * compare equal and hash alike. It provides three fixed addresses, and the device-address
 * interface exposes the number as a string or converted to another type.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Com.Modbus
{
    public class ModbusAddress : IDeviceAddress, IEquatable<ModbusAddress>
    {
        private readonly int _modbusAddress;

        public static readonly ModbusAddress Broadcast = new ModbusAddress(0);
        public static readonly ModbusAddress Default = new ModbusAddress(247);
        public static readonly ModbusAddress Device = new ModbusAddress(255);

        /// <summary>
        /// Only 247 and 255 count as server addresses; every other value, including broadcast 0,
        /// reports as a slave address.
        /// </summary>
        public bool IsServerAddress => Equals(Default) || Equals(Device);

        public bool IsSlaveAddress => !IsServerAddress;

        /// <summary>
        /// No range check is made here; values outside a byte are only caught by ToByte.
        /// </summary>
        public ModbusAddress(int modbusAddress)
        {
            _modbusAddress = modbusAddress;
        }

        /// <summary>
        /// The static object.Equals deals with null on either side before it calls the virtual
        /// Equals.
        /// </summary>
        public static bool operator ==(ModbusAddress left, ModbusAddress right)
        {
            return Equals(left, right);
        }

        
        public static bool operator !=(ModbusAddress left, ModbusAddress right)
        {
            return !Equals(left, right);
        }

        bool IDeviceAddress.HasValue => true;

        T? IDeviceAddress.GetAs<T>(T? defaultValue) where T : default
        {
            try
            {
                // Conversion failures such as overflow return the supplied default, so GetAs<byte>
                // on 300 gives defaultValue.
                return (T)Convert.ChangeType(_modbusAddress, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        string IDeviceAddress.ToAddressString() => _modbusAddress.ToString(CultureInfo.InvariantCulture);

        public override string ToString() => _modbusAddress.ToString(CultureInfo.InvariantCulture);


        public bool Equals(ModbusAddress? other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return _modbusAddress == other._modbusAddress;
        }

        public override bool Equals(object? obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The runtime types must match exactly, so a derived type holding the same number is
            // not equal.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((ModbusAddress)obj);
        }

        public override int GetHashCode()
        {
            return _modbusAddress;
        }

        /// <summary>
        /// A checked cast, so 300 throws OverflowException instead of wrapping.
        /// </summary>
        public byte ToByte() => checked((byte)_modbusAddress);

    }
}
