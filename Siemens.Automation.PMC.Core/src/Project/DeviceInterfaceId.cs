/*
 * Value type that identifies a device interface by an integer plus a validity flag, with named
 * instances, factory methods and a string form for storage. Parse and ToStorageString round-trip,
 * using -1 for the invalid Empty value.
 */
using System;
using System.Diagnostics;
using System.Globalization;

namespace Siemens.Automation.PMC.Core.Project {
  [DebuggerDisplay("Id={_value}")]
  public struct DeviceInterfaceId : IEquatable<DeviceInterfaceId> {
    /// <summary>
    /// Empty has the value 0 but is invalid, so it does not equal Ethernet, which is 0 and valid.
    /// </summary>
    public static DeviceInterfaceId Empty = new DeviceInterfaceId();

    public static DeviceInterfaceId Ethernet = new DeviceInterfaceId(0);
    public static DeviceInterfaceId Rs485 = new DeviceInterfaceId(1);
    public static DeviceInterfaceId ProfinetModule = new DeviceInterfaceId(2);
    public static DeviceInterfaceId ProfibusModule = new DeviceInterfaceId(3);
    public static DeviceInterfaceId FrontSideBus = new DeviceInterfaceId(4);
    public static DeviceInterfaceId Com060 = new DeviceInterfaceId(5);
    public static DeviceInterfaceId Rs232 = new DeviceInterfaceId(6);
    public static DeviceInterfaceId Bluetooth = new DeviceInterfaceId(8);
    public static DeviceInterfaceId Zigbee = new DeviceInterfaceId(9);

    /// <summary>
    /// Intern holds 65535.
    /// </summary>
    public static DeviceInterfaceId Intern = new DeviceInterfaceId(unchecked((int)ushort.MaxValue));

    private readonly int _value;
    private readonly bool _isValid;

    private DeviceInterfaceId(int deviceInterface) {
      _value = deviceInterface;
      _isValid = true;
    }

    /// <summary>
    /// Creates DeviceInterfaceId from legacy (old style) DeviceInterfaceRegCom
    /// </summary>
    public static DeviceInterfaceId Create(int legacyId) {
      return new DeviceInterfaceId(legacyId);
    }

    public static DeviceInterfaceId Create(TypeId typeId, int deviceInterfaceId) {
      // Places the type id in the upper 16 bits; for example, a type id of 2 and interface 1 give
      // 2*65536+1 = 131073.
      return new DeviceInterfaceId((typeId.ToInt() << 16) + deviceInterfaceId);
    }

    public static DeviceInterfaceId Parse(string s) {
      var i = int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out var value);
      // Unparseable text or -1 yields Empty, which mirrors the -1 that ToStorageString writes for
      // invalid ids.
      if (i && value != -1)
        return new DeviceInterfaceId(value);
      return Empty;
    }

    public static bool operator ==(DeviceInterfaceId left, DeviceInterfaceId right) {
      return left.Equals(right);
    }

    public static bool operator !=(DeviceInterfaceId left, DeviceInterfaceId right) {
      return !left.Equals(right);
    }

    public bool Equals(DeviceInterfaceId other) {
      // Both the number and the validity flag must match.
      return _value == other._value && _isValid == other._isValid;
    }

    public override bool Equals(object obj) {
      if (ReferenceEquals(null, obj))
        return false;
      return obj is DeviceInterfaceId && Equals((DeviceInterfaceId)obj);
    }

    public override int GetHashCode() {
      unchecked {
        return (_value * 397) ^ _isValid.GetHashCode();
      }
    }

    public string ToStorageString() {
      // Culture-invariant digits keep the stored form independent of the current locale.
      return _isValid ? _value.ToString(CultureInfo.InvariantCulture) : "-1";
    }
  }
}
