/*
 * Builds a tree of parameter set items from XML. Each element's xsi:type attribute picks the
 * subclass to create, and its nested Item elements become children, loaded recursively with their
 * Parent set. Each item is also the list of its own children, and that list is created lazily so
 * leaf items carry none. Static helpers turn format strings from the XML into DisplayFormat,
 * ValueFormat and FunctionCode values. Text lookups go through the item's ItemTree by Name, so
 * ItemTree must be assigned first. Extension methods read type-specific data and walk the tree up
 * through Parent or down through children.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet.TagExpressions;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    /// <summary>
    /// A node of the item tree that is also the list of its own children; subclasses extend Init
    /// and Clone to read and copy their extra attributes.
    /// </summary>
    public class ParameterSetItem : IList<ParameterSetItem>, IReadOnlyCollection<ParameterSetItem>, ICloneable
    {
        /// <summary>
        /// Raw CompareId as loaded or set; it may be null or empty, and then the CompareId getter
        /// falls back to Name.
        /// </summary>
        private string _compareId;
        /// <summary>
        /// Child list, null until a child is added through Items or Load finds child elements;
        /// members that read it treat null as empty.
        /// </summary>
        private List<ParameterSetItem> _items;

        /// <summary>
        /// Gets or sets a container of the <see cref="ParameterSetItem"/>. The container specifies the context of the <see cref="ParameterSetItem"/> (ParameterSet for
        /// system and item parameters or ParameterSetDevice for device parameters).
        /// </summary>
        public ParameterSetItemTree ItemTree { get; set; }

        /// <summary>
        /// Gets the <see cref="ParameterSet"/> of the parameter set item. The <see cref="ParameterSet"/> can be a parameter set (for instance system parameters) or a device parameter set.
        /// </summary>
        public ParameterSet ParameterSet => ItemTree.ParameterSet;

        /// <summary>
        /// Gets or sets the parent <see cref="ParameterSetItem"/>.
        /// </summary>
        public ParameterSetItem Parent { get; set; }

        /// <summary>
        /// Holds the factory's empty set until Init assigns the set parsed from the
        /// SupportedFirmware attribute.
        /// </summary>
        public virtual HashSet<Version> SupportedFirmware { get; set; } = SupportedFirmwareFactory.Empty;

        public virtual string[] Tags { get; set; }

        public virtual TagExpression TagExpression { get; set; }

        /// <summary>
        /// Identifier used for comparison. For example, an element with Name "Speed" and no
        /// CompareId attribute gets "" from Init, so the getter returns "Speed".
        /// </summary>
        public string CompareId
        {
            get => _compareId.IsNotNullOrEmpty() ? _compareId : Name;
            set => _compareId = value;
        }

        public bool Hidden { get; set; }

        public virtual bool Internal { get; set; }

        /// <summary>
        /// Gets or sets the name of the system parameter. In combination with <see cref="ItemTree"/>, <see cref="ParameterSet"/> it uniquely identifies this instance.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Visible defaults to true both here and in Init when the attribute is missing.
        /// </summary>
        public bool Visible { get; set; } = true;

        /// <summary>
        /// Creates the list on demand for writes; readers use _items directly, so enumerating or
        /// counting a leaf never allocates a list.
        /// </summary>
        private List<ParameterSetItem> Items => _items ?? (_items = new List<ParameterSetItem>());

        /// <summary>
        /// Load an instance of <see cref="ParameterSetItem"/> from an <see cref="XElement"/>
        /// </summary>
        /// <param name="elementItem"><see cref="XElement"/> of XML schema to load from.</param>
        /// <param name="parent">Parent of the result object.</param>
        public static ParameterSetItem Load(XElement elementItem, ParameterSetItem parent = null, IParameterSetLoadContext context = null)
        {
            ParameterSetItem item;

            // The xsi:type attribute in the XML Schema instance namespace chooses the concrete
            // class. A missing attribute yields "", which, like any unlisted value, reaches the
            // default branch and creates a plain ParameterSetItem.
            switch (elementItem.GetAttributeValue(XName.Get("type", "http://www.w3.org/2001/XMLSchema-instance"), ""))
            {
                case "Category":
                    item = new Category().Init(elementItem, context);
                    break;
                case "Channel":
                    item = new Channel().Init(elementItem, context);
                    break;
                case "Command":
                    item = new Command().Init(elementItem, context);
                    break;
                case "CommandButton":
                    item = new CommandButton().Init(elementItem, context);
                    break;
                case "ComputedDataPoint":
                    item = new ComputedDataPoint().Init(elementItem, context);
                    break;
                // Several XML type names share one class: these four create a Compound and the
                // next three a CompoundElement, so the resulting class alone does not show which
                // XML type was loaded.
                case "Compound":
                case "CompoundProperty":
                case "CompoundStatus":
                case "Event":
                    item = new Compound().Init(elementItem, context);
                    break;
                case "BitCrumb":
                case "CompoundElement":
                case "Crumb":
                    item = new CompoundElement().Init(elementItem, context);
                    break;
                case "DeviceCommand":
                    item = new DeviceCommand().Init(elementItem, context);
                    break;
                case "DeviceProperty":
                    item = new DeviceProperty().Init(elementItem, context);
                    break;
                case "NameProperty":
                    item = new NameProperty().Init(elementItem, context);
                    break;
                case "Property":
                    item = new Property().Init(elementItem, context);
                    break;
                // The XML name DropDownCollection creates a DropDownList object.
                case "DropDownCollection":
                    item = new DropDownList().Init(elementItem, context);
                    break;
                case "DropDownListItem":
                    item = new DropDownListItem().Init(elementItem, context);
                    break;
                case "ChannelDropDownListItem":
                    item = new ChannelDropDownListItem().Init(elementItem, context);
                    break;
                case "PropertyByte":
                    item = new PropertyByte().Init(elementItem, context);
                    break;
                case "Adjust":
                    item = new Adjust().Init(elementItem, context);
                    break;
                case "Widget":
                    item = new Widget().Init(elementItem, context);
                    break;
                case "DefaultWidgetView":
                    item = new DefaultWidgetView().Init(elementItem, context);
                    break;
                case "ArchiveChartWidget":
                    item = new ArchiveChartWidget().Init(elementItem, context);
                    break;
                case "ArchiveServiceWidget":
                    item = new ArchiveServiceWidget().Init(elementItem, context);
                    break;
                case "BarChartWidget":
                    item = new BarChartWidget().Init(elementItem, context);
                    break;
                case "CircuitBreakerStateWidget":
                    item = new CircuitBreakerStateWidget().Init(elementItem, context);
                    break;
                case "CircuitBreakerStateSummaryWidget":
                    item = new CircuitBreakerStateSummaryWidget().Init(elementItem, context);
                    break;
                case "ConditionMonitoringWidget":
                    item = new ConditionMonitoringWidget().Init(elementItem, context);
                    break;
                case "ConnectionStateWidget":
                    item = new ConnectionStateWidget().Init(elementItem, context);
                    break;
                case "DataTableWidget":
                    item = new DataTableWidget().Init(elementItem, context);
                    break;
                case "DeviceMessagesStateWidget":
                    item = new DeviceMessagesStateWidget().Init(elementItem, context);
                    break;
                case "DeviceMonitoringServiceWidget":
                    item = new DeviceMonitoringServiceWidget().Init(elementItem, context);
                    break;
                case "DoughnutWidget":
                    item = new DoughnutWidget().Init(elementItem, context);
                    break;
                case "MessagesWidget":
                    item = new MessagesWidget().Init(elementItem, context);
                    break;
                case "MindSphereWidget":
                    item = new MindSphereWidget().Init(elementItem, context);
                    break;
                case "MqttWidget":
                    item = new MqttWidget().Init(elementItem, context);
                    break;
                case "ProjectWidget":
                    item = new ProjectWidget().Init(elementItem, context);
                    break;
                default:
                    item = new ParameterSetItem().Init(elementItem, context);
                    break;
            }

            // Parent is set here rather than through Add, and children go straight into _items, so
            // loading by itself registers nothing with an ItemTree.
            item.Parent = parent;
            // The list gets capacity 32 whenever the element has any child elements. Only elements
            // named Item become children, so an element holding only other child elements ends up
            // with an empty but non-null list.
            if (elementItem.HasElements)
                item._items = new List<ParameterSetItem>(32);
            foreach (var itemChildElement in elementItem.Elements("Item"))
                item._items.Add(Load(itemChildElement, item, context));

            return item;
        }

        /// <summary>
        /// Create the id for a parameter set item.
        /// This id is necessary to refer to this element within a SVG.
        /// </summary>
        /// <param name="name">Name of the parameter set item.</param>
        /// <returns>A unique id within SVG.</returns>
        public static string GetId(string name)
        {
            // Each character outside A-Z, a-z, 0-9 and underscore becomes an underscore before
            // lowercasing. For example, "Motor Speed-1" gives "motor_speed_1", and null gives "".
            return (name?.RegexReplace(@"[^A-Za-z0-9_]", "_").ToLowerInvariant()) ?? "";
        }

        /// <summary>
        /// Maps a display format name to DisplayFormat; unknown or null names fall back to Scale.
        /// </summary>
        internal static DisplayFormat ConvertDisplayFormatToDisplayFormat(string displayFormat, bool isDropDownList)
        {
            // For drop-down items every format except "Boolean" becomes DropDown. So a drop-down
            // with "Hours" gets DropDown, while a drop-down with "Boolean" keeps Boolean.
            if (isDropDownList && displayFormat != "Boolean")
                return DisplayFormat.DropDown;

            switch (displayFormat)
            {
                case "Boolean":
                    return DisplayFormat.Boolean;
                // String switches are case-sensitive, so only the exact spelling "Dropdown"
                // matches here; "DropDown" would fall to the default Scale.
                case "Dropdown":
                    return DisplayFormat.DropDown;
                case "Hours":
                    return DisplayFormat.Hours;
                case "Scale":
                    return DisplayFormat.Scale;
                case "Password":
                    return DisplayFormat.Password;
                case "ScaleMinToX":
                    return DisplayFormat.Scale_MinToX;
                case "ScaleMinToX_X":
                    return DisplayFormat.Scale_MinToX_X;
                case "ScaleMinToX_XX":
                    return DisplayFormat.Scale_MinToX_XX;
                case "ScaleMinToX_XXX":
                    return DisplayFormat.Scale_MinToX_XXX;
                case "Scale_Timestamp":
                    return DisplayFormat.Scale_Timestamp;
                case "Timestamp":
                    return DisplayFormat.Timestamp;
                case "X":
                    return DisplayFormat.X;
                case "X_Timestamp":
                    return DisplayFormat.X_Timestamp;
                case "X_X":
                    return DisplayFormat.X_X;
                case "X_XX":
                    return DisplayFormat.X_XX;
                case "X_XX_Timestamp":
                    return DisplayFormat.X_XX_Timestamp;
                case "X_XXX":
                    return DisplayFormat.X_XXX;
                case "X_XXX_Timestamp":
                    return DisplayFormat.X_XXX_Timestamp;
                case "X_XXkUnit":
                    return DisplayFormat.X_XXkUnit;

                default:
                    return DisplayFormat.Scale;
            }
        }

        /// <summary>
        /// Maps a text-style format name to DisplayFormat. Drop-down items always get DropDown, and
        /// unknown names fall back to Text, the same result as "Text" itself.
        /// </summary>
        internal static DisplayFormat ConvertFormatToDisplayFormat(string format, bool isDropDownList)
        {
            if (isDropDownList)
                return DisplayFormat.DropDown;

            switch (format)
            {
                case "Text":
                    return DisplayFormat.Text;
                case "ImSupportedData":
                    return DisplayFormat.ImSupportedData;
                case "ManufacturerId":
                case "Manufacturer":
                    return DisplayFormat.ManufacturerId;
                case "ProfileIdentifier":
                case "Hex_X4":
                    return DisplayFormat.Hex_X4;
                default:
                    return DisplayFormat.Text;
            }
        }

        /// <summary>
        /// Maps a format name to the ValueFormat used to decode raw values. Unknown or null names
        /// return Undefined instead of throwing, unlike ConvertFormatTypeToValueFormat.
        /// </summary>
        internal static ValueFormat ConvertFormatToValueFormat(string format, ushort registerCount = 0)
        {
            switch (format)
            {
                case "BaudRate":
                    return ValueFormat.Integer;
                case "Binary":
                case "Hex":
                    return ValueFormat.Binary;
                case "BitSettings":
                    return ValueFormat.Integer;
                case "Bool":
                    return ValueFormat.Bit;
                case "Date":
                case "Date_Ymd":
                case "Time":
                    return ValueFormat.DateTime_Unix;
                case "Double_TimeInterval_Seconds":
                    return ValueFormat.Double;
                case "Float":
                    // registerCount defaults to 0, so Float stays Float unless the caller passes
                    // 4. At the two bytes per register used in GetByteCount, 4 registers are 8
                    // bytes and read as Double, while 2 registers (4 bytes) stay Float.
                    if (registerCount == 4)
                        return ValueFormat.Double;
                    return ValueFormat.Float;
                case "FWVersion":
                    return ValueFormat.Version_SalesDev;
                case "FWVersion3WL":
                    return ValueFormat.Version_Ascii;
                case "HighByte":
                    return ValueFormat.HighByte;
                case "HighByteSigned":
                    return ValueFormat.HighSByte;
                case "ImSupportedData":
                    return ValueFormat.Unsigned;
                case "ImVersion":
                case "Version_Bytes":
                    return ValueFormat.Version_Bytes;
                case "Integer":
                case "Integer32":
                    return ValueFormat.Integer;
                case "IPAddress":
                    return ValueFormat.IpAddress;
                case "LowByte":
                    return ValueFormat.LowByte;
                case "LowByteSigned":
                    return ValueFormat.LowSByte;
                case "MACAddress":
                    return ValueFormat.MacAddress;
                case "MACAddressReversed":
                    return ValueFormat.MacAddressReversed;
                case "Manufacturer":
                    return ValueFormat.Unsigned;
                case "MLFB":
                    return ValueFormat.Text;
                case "ProfileIdentifier":
                    return ValueFormat.Unsigned;
                case "SerialProtocol":
                    return ValueFormat.Integer;
                case "Unsigned":
                    return ValueFormat.Unsigned;
                case "Text":
                case "Text3WL":
                    return ValueFormat.Text;
                case "Timestamp_S7Local":
                    return ValueFormat.DateTime_S7Local;
                case "Version":
                    return ValueFormat.Version;
                case "Date_Ymdh_BCD":
                    return ValueFormat.Date_Ymdh_BCD;
                default:
                    return ValueFormat.Undefined;
            }
        }

        /// <summary>
        /// Maps a format type name to ValueFormat. "", "None" and "MessageFormat_3WL" give
        /// Undefined. Any other unlisted value, including null (which reaches the default branch of
        /// a string switch), throws NotSupportedException.
        /// </summary>
        internal static ValueFormat ConvertFormatTypeToValueFormat(string formatType)
        {
            switch (formatType)
            {
                case "Bit":
                    return ValueFormat.Bit;
                case "Double":
                case "Double_TimeInterval_Seconds":
                    return ValueFormat.Double;
                case "Float":
                    return ValueFormat.Float;
                case "FloatSnGTimestamp":
                    return ValueFormat.Float_DateTime_UnixMs32;
                case "FloatTimestamp":
                    return ValueFormat.Float_DateTime_Unix;
                case "GroupMessage":
                    return ValueFormat.GroupMask;
                case "Harmonics_3WL":
                    return ValueFormat.Harmonics_3WL;
                case "HighByte":
                    return ValueFormat.HighByte;
                case "HighByteSigned":
                    return ValueFormat.HighSByte;
                case "Integer":
                case "Integer16":
                case "Integer32":
                case "Integer32_PAC1600":
                    return ValueFormat.Integer;
                case "LowByte":
                    return ValueFormat.LowByte;
                case "LowByteSigned":
                    return ValueFormat.LowSByte;
                case "Unsigned":
                case "Unsigned16":
                case "Unsigned32":
                case "Unsigned64":
                case "Unsigned32_PAC1600":
                // "Compound" is grouped with the unsigned types, so a compound's raw value is
                // decoded as Unsigned.
                case "Compound":
                    return ValueFormat.Unsigned;
                case "Unsigned_DateTime_Unix":
                    return ValueFormat.Unsigned_DateTime_Unix;
                case "SnGTimestamp":
                    return ValueFormat.DateTime_UnixMs32;
                case "Text":
                    return ValueFormat.Text;
                case "Timestamp":
                    return ValueFormat.DateTime_Unix;
                case "Timestamp_S7Local":
                    return ValueFormat.DateTime_S7Local;
                case "":
                case "None":
                case "MessageFormat_3WL":
                    return ValueFormat.Undefined;
                case "IPAddress":
                    return ValueFormat.IpAddress;
                default:
                    throw new NotSupportedException($"FormatType '{formatType}' is not supported!");
            }
        }

        /// <summary>
        /// Parses a semicolon-separated list of function code names into one FunctionCode by OR-ing
        /// each entry. For "ReadCoils1; WriteSingleCoil5", the trimmed entries give ReadCoils |
        /// WriteSingleCoil.
        /// </summary>
        internal static FunctionCode ConvertSupportedModbusFunctionCodesSavedValueToFunctionCode(string codes)
        {
            // Maps one trimmed entry; the trailing number is part of the text that must match. Any
            // unknown entry throws ArgumentException, which aborts the whole parse.
            FunctionCode Convert(string code)
            {
                switch (code)
                {
                    case "None":
                        return FunctionCode.Undefined;
                    case "ReadCoils1":
                        return FunctionCode.ReadCoils;
                    case "ReadDescreteInputs2":
                        return FunctionCode.ReadDiscreteInputs;
                    case "ReadHoldingRegisters3":
                        return FunctionCode.ReadHoldingRegisters;
                    case "ReadInputRegisters4":
                        return FunctionCode.ReadInputRegisters;
                    case "WriteSingleCoil5":
                        return FunctionCode.WriteSingleCoil;
                    case "WriteSingleRegister6":
                        return FunctionCode.WriteSingleRegister;
                    case "WriteMultipleCoils15":
                        return FunctionCode.WriteMultipleCoils;
                    case "WriteMultipleRegisters16":
                        return FunctionCode.WriteMultipleRegisters;
                    case "ReadFileRecord20":
                        return FunctionCode.ReadFileRecord;
                    case "WriteFileRecord21":
                        return FunctionCode.WriteFileRecord;
                    default:
                        throw new ArgumentException($"Unknown function code '{codes}'", nameof(codes));
                }
            }

            var result = FunctionCode.Undefined;
            // RemoveEmptyEntries drops empty segments, such as the trailing one in "ReadCoils1;".
            // An empty string therefore returns Undefined, the same value "None" maps to and the
            // value the result starts from.
            foreach (var code in codes.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries))
            {
                result |= Convert(code.Trim());
            }

            return result;
        }

        #region ICollection, IEnumerable, IList

        /// <summary>
        /// Yields nothing when no child list exists, so leaf items enumerate as empty without
        /// allocating.
        /// </summary>
        public IEnumerator<ParameterSetItem> GetEnumerator()
        {
            if (_items == null)
                yield break;
            foreach (var item in _items)
                yield return item;
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Zero for a leaf whose list was never created.
        /// </summary>
        public int Count => _items?.Count ?? 0;

        bool ICollection<ParameterSetItem>.IsReadOnly => false;

        /// <summary>
        /// Null items are ignored silently. Unlike Insert, the indexer setter and Load, this sets
        /// the child's Parent to this item and, when ItemTree is assigned, registers the child
        /// through AddUnique.
        /// </summary>
        public void Add(ParameterSetItem item)
        {
            if (item == null)
                return;
            Items.Add(item);
            item.Parent = this;
            ItemTree?.AddUnique(item);
        }

        /// <summary>
        /// Empties this list only; the removed children keep whatever Parent they had.
        /// </summary>
        public void Clear() => _items?.Clear();

        public bool Contains(ParameterSetItem item) => _items?.Contains(item) ?? false;

        public void CopyTo(ParameterSetItem[] array, int arrayIndex) => _items?.CopyTo(array, arrayIndex);

        public bool Remove(ParameterSetItem item) => _items?.Remove(item) ?? false;

        /// <summary>
        /// Indexer and RemoveAt use _items directly, so a child list must already exist; on a leaf
        /// without one they throw NullReferenceException.
        /// </summary>
        public ParameterSetItem this[int index]
        {
            get => _items[index];
            set => _items[index] = value;
        }

        public int IndexOf(ParameterSetItem item) => _items?.IndexOf(item) ?? -1;

        /// <summary>
        /// Goes through Items so it can create the list, but it neither sets Parent nor registers
        /// with ItemTree.
        /// </summary>
        public void Insert(int index, ParameterSetItem item) => Items.Insert(index, item);

        public void RemoveAt(int index) => _items.RemoveAt(index);

        #endregion ICollection, IEnumerable, IList

        /// <summary>
        /// Deep-copy entry point; subclass overrides of the protected Clone overload add their own
        /// fields.
        /// </summary>
        public object Clone()
        {
            return Clone(true, null);
        }

        /// <summary>
        /// Returns Name, which Init sets to "" when the XML has no Name attribute.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// cloneInto lets an override pass an instance of its own type so the common fields are
        /// filled in here; with null, a plain ParameterSetItem is created.
        /// </summary>
        protected virtual ParameterSetItem Clone(bool isDeep, ParameterSetItem cloneInto)
        {
            var result = cloneInto ?? new ParameterSetItem();
            // Copies the raw field, so an empty CompareId keeps falling back to the clone's Name.
            result._compareId = _compareId;
            result.Hidden = Hidden;
            result.Internal = Internal;
            result.Name = Name;
            // SupportedFirmware, Tags and TagExpression are assigned by reference, so the clone
            // shares the same set, array and expression object with the source. Parent and
            // ItemTree are not copied.
            result.SupportedFirmware = SupportedFirmware;
            result.Tags = Tags;
            result.TagExpression = TagExpression;
            result.Visible = Visible;
            // Children are cloned recursively and added through Items rather than Add, so this
            // step assigns no Parent and does no ItemTree registration.
            if (isDeep && _items != null)
                foreach (var item in _items)
                    result.Items.Add(item.Clone(isDeep, null));

            return result;
        }

        /// <summary>
        /// Get the text of the parameter set item.
        /// It describes in short what the parameter set item is used for.
        /// </summary>
        public virtual string GetAbbreviation(CultureInfo culture = null)
        {
            // Text is looked up by Name, so items with the same Name in one tree get the same
            // text; ItemTree must be set or this throws.
            return ItemTree.GetAbbreviation(Name, culture);
        }

        /// <summary>
        /// Get the description of the parameter set item.
        /// It explains in detail what the parameter set item is used for.
        /// </summary>
        public virtual string GetDescription(CultureInfo culture = null)
        {
            // Same Name-keyed lookup as GetAbbreviation, returning the longer description.
            return ItemTree.GetDescription(Name, culture);
        }

        /// <summary>
        /// Get the text of the parameter set item.
        /// It describes in short what the parameter set item is used for.
        /// </summary>
        public virtual string GetText(CultureInfo culture = null)
        {
            // Same Name-keyed lookup, returning the display text for the given culture.
            return ItemTree.GetText(Name, culture);
        }

        /// <summary>
        /// Reads the common attributes. Missing ones default to "", to false, or to true for
        /// Visible, and the factories turn the SupportedFirmware, Tags and TagExpression strings
        /// (null when absent) into objects. Returns this so Load can create and initialise in one
        /// expression.
        /// </summary>
        protected virtual ParameterSetItem Init(XElement elementItem, IParameterSetLoadContext context)
        {
            Name = elementItem.GetAttributeValue((XName)"Name", "");
            // Goes through the CompareId setter, so a missing attribute stores "" and the getter
            // then falls back to Name.
            CompareId = elementItem.GetAttributeValue((XName)"CompareId", "");
            Hidden = elementItem.GetAttributeValue<bool>("Hidden", false);
            Internal = elementItem.GetAttributeValue<bool>("Internal", false);
            SupportedFirmware = SupportedFirmwareFactory.Get(elementItem.GetAttributeValue<string>("SupportedFirmware", null));
            Tags = TagsFactory.Get(elementItem.GetAttributeValue<string>("Tags", null));
            TagExpression = TagExpressionsFactory.Get(elementItem.GetAttributeValue<string>("TagExpression", null));
            Visible = elementItem.GetAttributeValue<bool>("Visible", true);
            return this;
        }
    }

    /// <summary>
    /// Provides extension methods for <see cref="ParameterSetItem"/>.
    /// </summary>
    public static class ParameterSetItemExtensions
    {
        /// <summary>
        /// A BitOffset of UInt16.MaxValue counts as not set and gives 0, as does any item that is
        /// not a CompoundElement.
        /// </summary>
        public static ushort GetBitOffset(this ParameterSetItem item)
        {
            var bitOffset = (item is CompoundElement compoundElement ? compoundElement.BitOffset : (ushort) 0);
            bitOffset = bitOffset == UInt16.MaxValue ? (ushort)0 : bitOffset;
            return bitOffset;
        }

        /// <summary>
        /// Size in bytes at two per register: a DataPoint with RegisterCount 2 gives 4. A
        /// CompoundElement whose ByteCount is UInt16.MaxValue takes the size of its whole Compound
        /// instead, so 3 registers give 6. Other items return 65535.
        /// </summary>
        public static int GetByteCount(this ParameterSetItem item)
        {
            switch (item)
            {
                case DataPoint dataPoint:
                    return dataPoint.RegisterCount * 2;
                case CompoundElement compoundElement:
                    return compoundElement.ByteCount == UInt16.MaxValue
                        ? (ushort) (compoundElement.Compound.RegisterCount * 2)
                        : compoundElement.ByteCount;
                default:
                    return UInt16.MaxValue;
            }
        }

        /// <summary>
        /// Only a CompoundElement carries a byte offset; every other item reports offset 0.
        /// </summary>
        public static int GetByteOffset(this ParameterSetItem item)
        {
            switch (item)
            {
                case CompoundElement compoundElement:
                    return compoundElement.ByteOffset;
                default:
                    // non-specified
                    return 0;
            }
        }

        /// <summary>
        /// A DataPoint is its own data point, and a CompoundElement resolves to its owning
        /// Compound; other items and null give null.
        /// </summary>
        public static DataPoint GetDataPoint(this ParameterSetItem item)
        {
           var dataPoint = (item as DataPoint ??
                       (item as CompoundElement)?.Compound);
           return dataPoint;
        }

        /// <summary>
        /// Depth-first, yielding each child before its descendants, and descending into children
        /// that do not match T. maxLevel counts extra levels below the direct children: 0 returns
        /// only matching children, and 1 adds grandchildren.
        /// </summary>
        public static IEnumerable<T> GetDescendants<T>(this ParameterSetItem item, int maxLevel = int.MaxValue) where T : class
        {
            foreach (var childItem in item)
            {
                if (childItem is T result)
                    yield return result;

                if (maxLevel > 0)
                    foreach (var descendant in childItem.GetDescendants<T>(maxLevel - 1))
                        yield return descendant;
            }
        }

        /// <summary>
        /// The predicate both filters and prunes: a child that fails it is skipped together with
        /// its whole subtree, even if descendants would pass. It is evaluated twice per child.
        /// </summary>
        public static IEnumerable<T> GetDescendants<T>(this ParameterSetItem item, Func<ParameterSetItem, bool> predicate) where T : class
        {
            foreach (var childItem in item)
            {
                if (childItem is T result && predicate(childItem))
                    yield return result;

                if (predicate(childItem))
                    foreach (var descendant in childItem.GetDescendants<T>(predicate))
                        yield return descendant;
            }
        }

        /// <summary>
        /// Returns the first DropDownList found in the order of the checks, or null when the item
        /// has none or is of another type.
        /// </summary>
        public static DropDownList GetDropDownList(this ParameterSetItem item)
        {
            return (item as Property)?.DropDownList ??
                   (item as DeviceProperty)?.DropDownList ??
                   (item as Channel)?.DropDownList ??
                   (item as CompoundElement)?.DropDownList ??
                   (item as ComputedDataPoint)?.DropDownList;
        }

        /// <summary>
        /// Only data points carry a mnemonic; every other item gives an empty string.
        /// </summary>
        public static string GetMnemonic(this ParameterSetItem item)
        {
            switch (item)
            {
                case DataPoint dataPoint:
                    return dataPoint.Mnemonic;
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Walks from the nearest parent up to the root, excluding the item itself; a null item
        /// yields nothing.
        /// </summary>
        public static IEnumerable<ParameterSetItem> GetParents(this ParameterSetItem item)
        {
            var parent = item?.Parent;
            while (parent != null)
            {
                yield return parent;
                parent = parent.Parent;
            }
        }

        /// <summary>
        /// Yields the item first, then its ancestors; a null item gives an empty sequence, because
        /// GetParents handles null.
        /// </summary>
        public static IEnumerable<ParameterSetItem> GetParentsAndSelf(this ParameterSetItem item)
        {
            if (item != null)
                yield return item;
            foreach (var parent in item.GetParents())
                yield return parent;
        }

        /// <summary>
        /// Reads a public property by name through reflection on the runtime type, so subclass
        /// properties are found. A missing property returns defaultValue, while a value of an
        /// incompatible type makes the cast throw InvalidCastException.
        /// </summary>
        public static T GetProperty<T>(this ParameterSetItem item, string name, T defaultValue = default(T))
        {
            var propertyInfo = item.GetType().GetProperty(name);
            return propertyInfo != null ? (T)propertyInfo.GetValue(item) : defaultValue;
        }

        /// <summary>
        /// Follows Parent to the top: returns the item itself when it has no parent, and null for
        /// null.
        /// </summary>
        public static ParameterSetItem GetRoot(this ParameterSetItem item)
        {
            while (item?.Parent != null)
                item = item.Parent;
            return item;
        }

        /// <summary>
        /// -1 marks items that have no source id.
        /// </summary>
        public static int GetSourceId(this ParameterSetItem item)
        {
            switch (item)
            {
                case DataPoint dataPoint:
                    return dataPoint.SourceId;
                case CompoundElement compoundElement:
                    return compoundElement.SourceId;
                case Command command:
                    return command.SourceId;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Empty string for items without a unit; the checks run in order and stop at the first
        /// matching type.
        /// </summary>
        public static string GetUnit(this ParameterSetItem item)
        {
            switch (item)
            {
                case DataPoint dataPoint:
                    return dataPoint.Unit;
                case CompoundElement compoundElement:
                    return compoundElement.Unit;
                case ComputedDataPoint computedDataPoint:
                    return computedDataPoint.Unit;
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Found by reflection, so any subclass with a UniformNames property works; items without
        /// one yield an empty array.
        /// </summary>
        public static IReadOnlyCollection<string> GetUniformNames(this ParameterSetItem item)
        {
            var propertyInfo = item.GetType().GetProperty("UniformNames");
            return propertyInfo != null ? (IReadOnlyCollection<string>)propertyInfo.GetValue(item) : Array.Empty<string>();
        }

        /// <summary>
        /// Undefined for items that carry no value format.
        /// </summary>
        public static ValueFormat GetValueFormat(this ParameterSetItem item)
        {
            switch (item)
            {
                case DataPoint dataPoint:
                    return dataPoint.ValueFormat;
                case CompoundElement compoundElement:
                    return compoundElement.ValueFormat;
                case ComputedDataPoint computedDataPoint:
                    return computedDataPoint.ValueFormat;
                default:
                    return ValueFormat.Undefined;
            }
        }
    }
}
