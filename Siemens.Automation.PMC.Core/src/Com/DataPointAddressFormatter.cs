/*
 * Presents one object as both a data point address and a value format by forwarding each member to
 * one of two wrapped objects: address members go to the address, format members to the format. All
 * members are explicit interface implementations, so they are reachable only through an
 * IDataPointAddress or IValueFormat reference. Setters write straight through to the wrapped
 * format, so a change made here is seen by anything else holding that same format object.
 */
using Siemens.Automation.PMC.Core.ParameterSet;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.Com
{
    public class DataPointAddressFormatter : IDataPointAddress, IValueFormat
    {
        private readonly IDataPointAddress _address;
        private readonly IValueFormat _format;

        /// <summary>
        /// Neither argument is checked; a null shows up only as an exception on the first forwarded
        /// member that touches it.
        /// </summary>
        public DataPointAddressFormatter(IDataPointAddress address, IValueFormat format)
        {
            _address = address;
            _format = format;
        }

        string IDataPointAddress.Name { get { return _address.Name; } }
        IReadOnlyCollection<string> IDataPointAddress.UniformNames { get { return _address.UniformNames; } }
        int IDataPointAddress.SourceId { get { return _address.SourceId; } }
        string IDataPointAddress.Category { get { return _address.Category; } }
        ushort IDataPointAddress.RegisterAddress { get { return _address.RegisterAddress; } }
        ushort IDataPointAddress.RegisterCount { get { return _address.RegisterCount; } }
        ushort IDataPointAddress.SelectorAddress { get { return _address.SelectorAddress; } }
        ushort IDataPointAddress.SelectorId { get { return _address.SelectorId; } }
        ushort IDataPointAddress.ByteOffset { get { return _address.ByteOffset; } }
        ushort IDataPointAddress.ByteCount { get { return _address.ByteCount; } }
        ushort IDataPointAddress.BitOffset { get { return _address.BitOffset; } }
        ushort IDataPointAddress.BitCount { get { return _address.BitCount; } }
        uint IDataPointAddress.GroupMask { get { return _address.GroupMask; } }
        FunctionCode IDataPointAddress.SupportedFunctionCode { get { return _address.SupportedFunctionCode; } }
        /// <summary>
        /// Returns the address's own task without awaiting it.
        /// </summary>
        Task<IDeviceAddress> IDataPointAddress.GetDeviceAddressAsync() { return _address.GetDeviceAddressAsync(); }

        /// <summary>
        /// Writes go to the shared format object rather than to state held here.
        /// </summary>
        DisplayFormat IValueFormat.DisplayFormat { get { return _format.DisplayFormat; } set { _format.DisplayFormat = value; } }
        IDropDownList IValueFormat.DropDownList { get { return _format.DropDownList; } }
        float IValueFormat.ScaleFactor { get { return _format.ScaleFactor; } set { _format.ScaleFactor = value; } }
        string IValueFormat.Unit { get { return _format.Unit; } }
        ValueFormat IValueFormat.ValueFormat { get { return _format.ValueFormat; } }
        bool IValueFormat.VerifyValue(object value, ChannelValue channelValue, CultureInfo culture) { return _format.VerifyValue(value, channelValue, culture); }
    }
}
