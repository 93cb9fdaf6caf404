/*
 * Defines several parameter-set item types that each call base.Init in Init and then fill their
 * properties from an XML element, plus two widget types and the CompareIds groups. Channel and
 * ChannelDropDownListItem resolve related objects lazily through the owning ParameterSet's trees
 * and cache each result in a private field. ChannelDropDownListItem mirrors most of its
 * visibility-related properties from the channel its ValueMember points to. CompareIds is a fixed
 * set of named lists of identifier strings that can only be enumerated.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using System.Security;
using System.Xml.Linq;
using NodaTime;
using NodaTime.Text;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.Project.MasterData.ParameterSet;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public class Category : ParameterSetItem
    {
        public IReadOnlyCollection<string> UniformNames { get; set; } = Array.Empty<string>();
        public string Icon { get; set; }

        protected override ParameterSetItem Init(XElement elementItem, IParameterSetLoadContext context)
        {
            base.Init(elementItem, context);
            // SplitTrim splits the semicolon-separated attribute, and ToArrayOrEmpty turns the
            // parts into an array.
            UniformNames = elementItem.GetAttributeValue("UniformNames")
                .SplitTrim(";")
                .ToArrayOrEmpty();
            Icon = elementItem.GetAttributeValue("Icon");
            return this;
        }
    }

    public class Channel : DataPoint
    {
        private string _dropDownListName;
        private DropDownList _dropDownList;
        public HashSet<int> SupportedConnectionTypes { get; set; } = SupportedConnectionTypesFactory.Empty;
        public ExtremeValue MinValue { get; set; }
        public ExtremeValue MaxValue { get; set; }

        // ReSharper disable once UnusedMember.Global (API)
        public DropDownList DropDownList => _dropDownList ??= ParameterSet.DropDownCollectionTree.Get<DropDownList>(_dropDownListName);

        public string DropDownListName
        {
            get => _dropDownListName;
            set
            {
                // Clears the cached list so the next DropDownList read resolves the new name.
                _dropDownList = null;
                _dropDownListName = value;
            }
        }

        protected override ParameterSetItem Init(XElement elementItem, IParameterSetLoadContext context)
        {
            base.Init(elementItem, context);
            // Writes the field rather than the property, so any cached list is left as it is.
            _dropDownListName = elementItem.GetAttributeValue("DropDownListName");
            // The default display format is Scale; the second argument tells the converter whether
            // a drop-down list name is present.
            DisplayFormat = ConvertDisplayFormatToDisplayFormat(elementItem.GetAttributeValue("DisplayFormat", "Scale"), _dropDownListName.IsNotNullOrEmpty());
            ValueFormat = ConvertFormatTypeToValueFormat(elementItem.GetAttributeValue("FormatType"));
            // Built after ValueFormat is assigned, so both limits are parsed with the format read
            // from FormatType.
            MinValue = new ExtremeValue(elementItem.GetAttributeValue("MinLimit"), ValueFormat, ScaleFactor);
            MaxValue = new ExtremeValue(elementItem.GetAttributeValue("MaxLimit"), ValueFormat, ScaleFactor);
            SupportedConnectionTypes = SupportedConnectionTypesFactory.Get(elementItem);
            SupportedFunctionCodes = ConvertSupportedModbusFunctionCodesSavedValueToFunctionCode(elementItem.GetAttributeValue("SupportedModbusFunctionCodesSavedValue"));
            return this;
        }
    }

    public class ChannelDropDownListItem : DropDownListItem
    {
        private Channel _channel;
        /// <summary>
        /// ValueMember must hold an integer source id, because int.Parse throws on anything else;
        /// for example, "12" resolves the channel with source id 12. The found channel is cached.
        /// </summary>
        public Channel Channel => _channel ??= ParameterSet.ChannelTree.GetBySourceId<Channel>(int.Parse(ValueMember));
        /// <summary>
        /// These four properties read through to the channel and ignore assignments, since their
        /// setters are empty.
        /// </summary>
        public override bool Internal { get => Channel.Internal; set { } }
        public override HashSet<Version> SupportedFirmware { get => Channel.SupportedFirmware; set { } }
        public override string[] Tags { get => Channel.Tags; set { } }
        public override TagExpressions.TagExpression TagExpression { get => Channel.TagExpression; set { } }

        public override string GetDescription(CultureInfo culture = null)
        {
            // Falls back to the item's own description when no channel is resolved or the channel
            // returns null.
            return Channel?.GetDescription(culture) ?? base.GetDescription(culture);
        }

        public override string GetText(CultureInfo culture = null)
        {
            return Channel?.GetText(culture) ?? base.GetText(culture);
        }
    }

    public class CircuitBreakerStateSummaryWidget : Widget
    {
        public override string TemplateName { get; } = "CircuitBreakerStateSummary";
    }

    public class CircuitBreakerStateWidget : Widget
    {
        public override string TemplateName { get; } = "CircuitBreakerState";
    }

    public class Command : ParameterSetItem
    {
        public IReadOnlyCollection<string> UniformNames { get; set; } = Array.Empty<string>();
        /// <summary>
        /// The value is -1 both before Init and when the SourceID attribute is absent, because Init
        /// passes -1 as the fallback.
        /// </summary>
        public int SourceId { get; set; } = -1;
        public FunctionGroup FunctionGroup { get; set; }
        public ushort RegisterAddress { get; set; }
        public ushort RegisterCount { get; set; }
        public string Parameter { get; set; }

        protected override ParameterSetItem Init(XElement elementItem, IParameterSetLoadContext context)
        {
            base.Init(elementItem, context);
            UniformNames = elementItem.GetAttributeValue("UniformNames")
                .SplitTrim(";")
                .ToArrayOrEmpty();
            FunctionGroup = FunctionGroup.Create(elementItem.GetAttributeValue("FunctionGroup"));
            // Register address and count fall back to 0.
            RegisterAddress = elementItem.GetAttributeValue<ushort>("RegisterAddress", 0);
            RegisterCount = elementItem.GetAttributeValue<ushort>("RegisterCount", 0);
            Parameter = elementItem.GetAttributeValue("Parameter");
            SourceId = elementItem.GetAttributeValue("SourceID", -1);
            return this;
        }
    }

    public class CommandButton : ParameterSetItem
    {
        public string Command { get; set; }
        public DisplayFormat DisplayFormat { get; set; } = DisplayFormat.Button;
        /// <summary>
        /// Always Text, with no setter.
        /// </summary>
        public ValueFormat ValueFormat => ValueFormat.Text;

        protected override ParameterSetItem Init(XElement elementItem, IParameterSetLoadContext context)
        {
            base.Init(elementItem, context);
            Command = elementItem.GetAttributeValue("Command");
            // Button is the fallback both here and in the property initialiser.
            DisplayFormat = elementItem.GetAttributeValue("DisplayFormat", DisplayFormat.Button);
            return this;
        }
    }

    /// <summary>
    /// The constructor is private, so only the static sets below exist, and each is enumerated in
    /// the order its identifiers are listed.
    /// </summary>
    public class CompareIds : IEnumerable<string>
    {
        public const string PlantIdentifier = nameof(PlantIdentifier);

        private readonly string[] _compareIds;

        private CompareIds(params string[] compareIds)
        {
            _compareIds = compareIds;
        }

        public IEnumerator<string> GetEnumerator()
        {
            // Yields each stored identifier lazily; the array itself is never handed out.
            foreach (var compareId in _compareIds)
                yield return compareId;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public static readonly CompareIds IpAddress = new CompareIds("IPAddress", "Slot1_PROFINET_IPAddress", "Slot2_PROFINET_IPAddress");
        public static readonly CompareIds Netmask = new CompareIds("SubnetMask", "Slot1_PROFINET_Subnet", "Slot2_PROFINET_Subnet");
        public static readonly CompareIds Gateway = new CompareIds("Gateway", "Slot1_PROFINET_Gateway", "Slot2_PROFINET_Gateway");

        /// <summary>
        /// Eight identifiers: one plain name, three per slot for two slots, and one parameter name.
        /// </summary>
        public static readonly CompareIds MacAddress = new CompareIds(
            "MACAddress",
            "Slot1_PROFINET_MACAddress_1", "Slot1_PROFINET_MACAddress_2", "Slot1_PROFINET_MACAddress_3",
            "Slot2_PROFINET_MACAddress_1", "Slot2_PROFINET_MACAddress_2", "Slot2_PROFINET_MACAddress_3",
            "PARAM_MAC_ADDRESS"
        );
    }
}
