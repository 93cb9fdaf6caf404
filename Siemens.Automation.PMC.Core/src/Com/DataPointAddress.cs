/*
 * Describes where a data point lives on a device: register address and count, selector, byte and
 * bit sub-range, group mask, supported function code and the device address. One constructor takes
 * a name and registers, one copies another IDataPointAddress, and one generates a GUID name and
 * takes an optional byte and bit range. The device address is held as a task, so a copy can keep
 * the source's pending lookup until the address is first read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.Com
{
    [DebuggerDisplay("{Name}")]
    public class DataPointAddress : IDataPointAddress
    {
        /// <summary>
        /// Markers for unset fields: byte count and bit offset use ushort.MaxValue (65535), the
        /// others 0.
        /// </summary>
        public const ushort InvalidRegisterAddress = 0;
        public const ushort InvalidRegisterCount = 0;
        public const ushort InvalidSelectorAddress = 0;
        public const ushort InvalidSelectorId = 0;
        public const ushort InvalidByteOffset = 0;
        public const ushort InvalidByteCount = ushort.MaxValue;
        public const ushort InvalidBitOffset = ushort.MaxValue;
        public const ushort InvalidBitCount = 0;
        public const ushort InvalidGroupMask = 0;

        /// <summary>
        /// Holds either a completed task from the setter or the source address's lookup task from
        /// the copy constructor.
        /// </summary>
        private Task<IDeviceAddress> _deviceAddress;
        public string Name { get; set; }
        public int SourceId { get; set; }
        public string Category { get; set; } 
        public IDeviceAddress DeviceAddress
        {
            get
            {
                // Blocks on Result until a pending lookup completes; a faulted lookup throws here.
                return _deviceAddress?.Result;
            }
            set
            {
                _deviceAddress = Task.FromResult(value);
            }
        }
        public ushort RegisterAddress { get; }
        public ushort RegisterCount { get; }
        public ushort SelectorAddress { get; set; }
        public ushort SelectorId { get; set; }
        public ushort ByteOffset { get; set; }
        public ushort ByteCount { get; set; }
        public ushort BitOffset { get; set; }
        public ushort BitCount { get; set; }
        public uint GroupMask { get; set; }
        public FunctionCode SupportedFunctionCode { get; set; }
        public DataPointAddress(string name, ushort registerAddress, ushort registerCount)
        {
            Name = name;
            Category = "";
            // Goes through the setter, so the field holds a completed task with a null result
            // rather than a null task.
            DeviceAddress= null;
            RegisterAddress = registerAddress;
            RegisterCount = registerCount;
            ByteOffset = InvalidByteOffset;
            // Byte and bit ranges start unset; the GUID-named constructor replaces them with its
            // arguments.
            ByteCount = InvalidByteCount;
            BitOffset = InvalidBitOffset;
            BitCount = InvalidBitCount;
        }
        public DataPointAddress(IDataPointAddress address, IDeviceAddress deviceAddress = null)
        {
            Name = address.Name;
            Category = address.Category;
            RegisterAddress = address.RegisterAddress;
            RegisterCount = address.RegisterCount;
            SelectorAddress = address.SelectorAddress;
            SelectorId = address.SelectorId;
            ByteOffset = address.ByteOffset;
            ByteCount = address.ByteCount;
            BitOffset = address.BitOffset;
            BitCount = address.BitCount;
            GroupMask = address.GroupMask;
            // An explicit device address wins; otherwise the source's lookup task is kept without
            // awaiting it. SourceId and SupportedFunctionCode are not copied and keep their
            // defaults.
            _deviceAddress = deviceAddress == null
                ? address.GetDeviceAddressAsync()
                : Task.FromResult(deviceAddress);
        }
        public DataPointAddress(ushort registerAddress, ushort registerCount, 
            ushort byteOffset = InvalidByteOffset, 
            ushort byteCount = InvalidByteCount, 
            ushort bitOffset = InvalidBitOffset, 
            ushort bitCount = InvalidBitCount)
            : this(Guid.NewGuid().ToString(), registerAddress, registerCount)
        {
            ByteOffset = byteOffset;
            ByteCount = byteCount;
            BitOffset = bitOffset;
            BitCount = bitCount;
        }
        string IDataPointAddress.Name => Name;
        /// <summary>
        /// A new one-element array holding only Name is created on every read.
        /// </summary>
        IReadOnlyCollection<string> IDataPointAddress.UniformNames => new[] { Name };
        int IDataPointAddress.SourceId => SourceId;
        string IDataPointAddress.Category => Category;
        ushort IDataPointAddress.RegisterAddress => RegisterAddress;
        ushort IDataPointAddress.RegisterCount => RegisterCount;
        ushort IDataPointAddress.SelectorAddress => SelectorAddress;
        ushort IDataPointAddress.SelectorId => SelectorId;
        ushort IDataPointAddress.ByteOffset => ByteOffset;
        ushort IDataPointAddress.ByteCount => ByteCount;
        ushort IDataPointAddress.BitOffset => BitOffset;
        ushort IDataPointAddress.BitCount => BitCount;
        uint IDataPointAddress.GroupMask => GroupMask;
        FunctionCode IDataPointAddress.SupportedFunctionCode => SupportedFunctionCode;
        /// <summary>
        /// Goes through DeviceAddress, so a pending lookup is waited for synchronously and a
        /// completed task is returned instead of the original one.
        /// </summary>
        Task<IDeviceAddress> IDataPointAddress.GetDeviceAddressAsync()
        {
            return Task.FromResult(DeviceAddress);
        }
    }
}
