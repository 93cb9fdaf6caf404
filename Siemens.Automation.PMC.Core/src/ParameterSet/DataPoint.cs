/*
 * Describes a register-based value in a parameter set: where it lives (register address and count,
 * selector address and id, which device address to use), how it is scaled and shown, and whether
 * it can be sent or received. Init overwrites the properties from attributes of the item's XML
 * element after the base class has read the shared ones. Several property initializers match the
 * fallbacks Init uses, so an object that never went through Init looks like one loaded from an
 * element without those attributes. DeviceProperty builds on this with limits, defaults and
 * formats.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public class DataPoint : ParameterSetItem
    {
        public bool Active { get; set; } = true;
        public bool CanSend { get; set; }
        public bool CanReceive { get; set; } = true;
        public IReadOnlyCollection<string> DataPointNames { get; set; } = Array.Empty<string>();
        /// <summary>
        /// This Init reads no display format, so the initializer stays in effect unless a subclass
        /// sets it.
        /// </summary>
        public DisplayFormat DisplayFormat { get; set; } = DisplayFormat.Scale;
        public string Mnemonic { get; set; }
        public string RegisterCategory { get; set; }
        public ushort RegisterAddress { get; set; }
        public ushort SelectorAddress { get; set; }
        public ushort RegisterCount { get; set; } = 2;
        public float ScaleFactor { get; set; } = 1;
        public int SourceId { get; set; } = -1;
        public ushort SelectorId { get; set; }
        /// <summary>
        /// Not read by this Init; DeviceProperty fills it.
        /// </summary>
        public FunctionCode SupportedFunctionCodes { get; set; }
        public string Unit { get; set; }
        public IReadOnlyCollection<string> UniformNames { get; set; } = Array.Empty<string>();
        public DeviceAddressSource UseAddressOf { get; set; }
        public ValueFormat ValueFormat { get; set; }

        protected override ParameterSetItem Init(XElement elementItem, IParameterSetLoadContext context)
        {
            base.Init(elementItem, context);
            Active = elementItem.GetAttributeValue("Active", true);
            CanSend = elementItem.GetAttributeValue("CanSend", false);
            CanReceive = elementItem.GetAttributeValue("CanReceive", true);
            UniformNames = elementItem.GetAttributeValue("UniformNames").SplitTrim(";").ToArrayOrEmpty();
            Mnemonic = elementItem.GetAttributeValue("Mnemonic");
            RegisterCategory = elementItem.GetAttributeValue("RegisterCategory");
            RegisterAddress = elementItem.GetAttributeValue("RegisterAddress", (ushort)0);
            RegisterCount = elementItem.GetAttributeValue("RegisterCount", (ushort)2);

            ushort selector = elementItem.GetAttributeValue("SelectorAddress", (ushort)0);
            // A SelectorAddress of 0 counts as absent, so ModbusFunctionCodeParameter is used
            // instead: SelectorAddress="0" with ModbusFunctionCodeParameter="5" gives 5, and if
            // both are missing the result is 0.
            SelectorAddress = selector != 0 ? selector : elementItem.GetAttributeValue("ModbusFunctionCodeParameter", (ushort)0);

            SelectorId = elementItem.GetAttributeValue("SelectorId", (ushort)0);
            // Scale is a decimal exponent: Scale="1" gives 10 and a missing Scale gives 1.
            ScaleFactor = (float)Math.Pow(10, elementItem.GetAttributeValue("Scale", 0));
            SourceId = elementItem.GetAttributeValue("SourceID", -1);
            Unit = StaticStringFactory.Get(elementItem.GetAttributeValue("Unit"));
            // NameRef of each child DataPoint element in document order; none gives an empty
            // array.
            DataPointNames = elementItem.GetElements("DataPoint").Select(x => x.GetAttributeValue("NameRef")).ToArrayOrEmpty();

            // Only these two values change UseAddressOf, and TargetDevice maps to GatewayDevice.
            // Any other value or a missing attribute leaves the previous value, which on a fresh
            // object is the enum's default.
            switch (elementItem.GetAttributeValue("UseModbusAddressOf"))
            {
                case "CurrentDevice":
                    UseAddressOf = DeviceAddressSource.CurrentDevice;
                    break;
                case "TargetDevice":
                    UseAddressOf = DeviceAddressSource.GatewayDevice;
                    break;
            }

            return this;
        }
    }
}
