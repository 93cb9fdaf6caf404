/*
 * Holds a device's communication parameters and moves them between memory, a per-item XML part and
 * the live device. These cover firmware versions, identification strings, slot and interface ids,
 * and Modbus, RS485 and TCP settings. Each property getter calls LoadContent when its backing
 * field is still unset, and each setter raises IsModified only when the value changes.
 * LoadContent(XDocument) fills just the fields that are still unset, so values already set in
 * memory win over stored ones. GetXml reads every property and writes the CommunicationParameters
 * document, whose location GetUri builds from the object id. SetModifiedItemPartsAsync refreshes
 * fields straight from a device according to its modified flags and marks the content modified.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using System.Xml.Linq;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

// ReSharper disable once CheckNamespace
namespace Siemens.Automation.PMC.Storage.Splx
{
    /// <summary>
    /// One instance stands for one project item, and the object id fixed at construction decides
    /// which storage part it reads and writes.
    /// </summary>
    public class CommunicationSplxContent : SplxContent
    {
        /// <summary>
        /// Set once in the constructor and used only to build the part URI.
        /// </summary>
        private readonly ObjectId _objectId;
        /// <summary>
        /// Every backing field doubles as a load marker: null, or a nullable without a value, means
        /// not yet read, and that makes its getter call LoadContent.
        /// </summary>
        private Version _firmware;
        private string _firmwareRevision;
        private Version _firmwareCom;
        private string _firmwareComRevision;
        private string _firmwareSlot1;
        private string _firmwareSlot2;
        private string _orderNumber;
        private string _serialNumber;
        private string _plantIdentifier;
        private string _locationIdentifier;
        private int? _slot1;
        private int? _slot2;
        private DeviceInterfaceId? _deviceInterface;
        private PcInterfaceId? _pcInterface;
        private IDeviceAddress _modbusAddress;
        private int? _externalIdentifier;
        private int? _etuType;
        private int? _rs485Protocol;
        private HostAddress _tcpHostAddress;
        private TcpPort? _tcpPort;
        private TcpPort? _tcpGatewayPort;
        private IPAddress _tcpGateway;
        private IPAddress _tcpSubnetMask;
        private MacAddress? _tcpMacAddress;
        private ProtocolId? _tcpProtocol;

        /// <summary>
        /// Version compares by value through its == and != operators, so assigning an equal Version
        /// leaves IsModified untouched. Assigning null makes the next read call LoadContent again.
        /// </summary>
        public Version Firmware
        {
            get
            {
                if(_firmware == null)
                    LoadContent();
                return _firmware;
            }
            set
            {
                if(_firmware != value)
                {
                    _firmware = value;
                    IsModified = true;
                }
            }
        }

        public string FirmwareRevision
        {
            get
            {
                if(_firmwareRevision == null)
                    LoadContent();
                return _firmwareRevision;
            }
            set
            {
                if(_firmwareRevision != value)
                {
                    _firmwareRevision = value;
                    IsModified = true;
                }
            }
        }

        public Version FirmwareCom
        {
            get
            {
                if(_firmwareCom == null)
                    LoadContent();
                return _firmwareCom;
            }
            set
            {
                if(_firmwareCom != value)
                {
                    _firmwareCom = value;
                    IsModified = true;
                }
            }
        }

        public string FirmwareComRevision
        {
            get
            {
                if(_firmwareComRevision == null)
                    LoadContent();
                return _firmwareComRevision;
            }
            set
            {
                if(_firmwareComRevision != value)
                {
                    _firmwareComRevision = value;
                    IsModified = true;
                }
            }
        }

        public string FirmwareSlot1
        {
            get
            {
                if(_firmwareSlot1 == null)
                    LoadContent();
                return _firmwareSlot1;
            }
            set
            {
                if(_firmwareSlot1 != value)
                {
                    _firmwareSlot1 = value;
                    IsModified = true;
                }
            }
        }

        public string FirmwareSlot2
        {
            get
            {
                if(_firmwareSlot2 == null)
                    LoadContent();
                return _firmwareSlot2;
            }
            set
            {
                if(_firmwareSlot2 != value)
                {
                    _firmwareSlot2 = value;
                    IsModified = true;
                }
            }
        }

        /// <summary>
        /// These four identification strings use the inherited GetValue and SetValue helpers with
        /// the field passed by ref, instead of the inline load check and change test the other
        /// properties spell out.
        /// </summary>
        public string OrderNumber
        {
            get { return GetValue(ref _orderNumber); }
            set { SetValue(ref _orderNumber, value); }
        }

        public string SerialNumber
        {
            get { return GetValue(ref _serialNumber); }
            set { SetValue(ref _serialNumber, value); }
        }

        public string PlantIdentifier
        {
            get { return GetValue(ref _plantIdentifier); }
            set { SetValue(ref _plantIdentifier, value); }
        }

        public string LocationIdentifier
        {
            get { return GetValue(ref _locationIdentifier); }
            set { SetValue(ref _locationIdentifier, value); }
        }

        /// <summary>
        /// When the stored XML leaves this value out, the field stays without a value after
        /// loading, so each later read calls LoadContent again; the other nullable properties
        /// behave the same.
        /// </summary>
        public int? Slot1
        {
            get
            {
                if(!_slot1.HasValue)
                    LoadContent();
                return _slot1;
            }
            set
            {
                if(_slot1 != value)
                {
                    _slot1 = value;
                    IsModified = true;
                }
            }
        }

        public int? Slot2
        {
            get
            {
                if(!_slot2.HasValue)
                    LoadContent();
                return _slot2;
            }
            set
            {
                if(_slot2 != value)
                {
                    _slot2 = value;
                    IsModified = true;
                }
            }
        }

        public DeviceInterfaceId? DeviceInterface
        {
            get
            {
                if(!_deviceInterface.HasValue)
                    LoadContent();
                return _deviceInterface;
            }
            set
            {
                if(_deviceInterface != value)
                {
                    _deviceInterface = value;
                    IsModified = true;
                }
            }
        }

        public PcInterfaceId? PcInterface
        {
            get
            {
                if(!_pcInterface.HasValue)
                    LoadContent();
                return _pcInterface;
            }
            set
            {
                if(_pcInterface != value)
                {
                    _pcInterface = value;
                    IsModified = true;
                }
            }
        }

        /// <summary>
        /// Compares by reference, so assigning a different instance that holds the same address
        /// still sets IsModified.
        /// </summary>
        public IDeviceAddress ModbusAddress
        {
            get
            {
                if(_modbusAddress == null)
                    LoadContent();
                return _modbusAddress;
            }
            set
            {
                if(!ReferenceEquals(_modbusAddress, value))
                {
                    _modbusAddress = value;
                    IsModified = true;
                }
            }
        }

        public int? ExternalIdentifier
        {
            get
            {
                if(!_externalIdentifier.HasValue)
                    LoadContent();
                return _externalIdentifier;
            }
            set
            {
                if(_externalIdentifier != value)
                {
                    _externalIdentifier = value;
                    IsModified = true;
                }
            }
        }

        public int? EtuType
        {
            get
            {
                if(!_etuType.HasValue)
                    LoadContent();
                return _etuType;
            }
            set
            {
                if(_etuType != value)
                {
                    _etuType = value;
                    IsModified = true;
                }
            }
        }

        public int? Rs485Protocol
        {
            get
            {
                if (!_rs485Protocol.HasValue)
                    LoadContent();
                return _rs485Protocol;
            }
            set
            {
                if (_rs485Protocol != value)
                {
                    _rs485Protocol = value;
                    IsModified = true;
                }
            }
        }

        /// <summary>
        /// Whether this is null decides whether GetXml writes the whole Tcp group.
        /// </summary>
        public HostAddress TcpHostAddress
        {
            get
            {
                if (_tcpHostAddress == null)
                    LoadContent();
                return _tcpHostAddress;
            }
            set
            {
                if (_tcpHostAddress != value)
                {
                    _tcpHostAddress = value;
                    IsModified = true;
                }
            }
        }

        /// <summary>
        /// Inside this class the name TcpPort refers to this property and hides the type, which is
        /// why LoadContent qualifies the default as Core.Com.TcpPort.Modbus.
        /// </summary>
        public TcpPort? TcpPort
        {
            get
            {
                if (!_tcpPort.HasValue)
                    LoadContent();
                return _tcpPort;
            }
            set
            {
                if (_tcpPort != value)
                {
                    _tcpPort = value;
                    IsModified = true;
                }
            }
        }

        public TcpPort? TcpGatewayPort
        {
            get
            {
                if (!_tcpGatewayPort.HasValue)
                    LoadContent();
                return _tcpGatewayPort;
            }
            set
            {
                if (_tcpGatewayPort != value)
                {
                    _tcpGatewayPort = value;
                    IsModified = true;
                }
            }
        }

        /// <summary>
        /// Equals compares the IPAddress values, so an equal address built separately does not set
        /// IsModified; TcpSubnetMask uses the same test.
        /// </summary>
        public IPAddress TcpGateway
        {
            get
            {
                if (_tcpGateway == null)
                    LoadContent();
                return _tcpGateway;
            }
            set
            {
                if (!Equals(_tcpGateway, value))
                {
                    _tcpGateway = value;
                    IsModified = true;
                }
            }
        }

        public IPAddress TcpSubnetMask
        {
            get
            {
                if (_tcpSubnetMask == null)
                    LoadContent();
                return _tcpSubnetMask;
            }
            set
            {
                if (!Equals(_tcpSubnetMask, value))
                {
                    _tcpSubnetMask = value;
                    IsModified = true;
                }
            }
        }

        public MacAddress? TcpMacAddress
        {
            get
            {
                if (!_tcpMacAddress.HasValue)
                    LoadContent();
                return _tcpMacAddress;
            }
            set
            {
                if (_tcpMacAddress != value)
                {
                    _tcpMacAddress = value;
                    IsModified = true;
                }
            }
        }

        public ProtocolId? TcpProtocol
        {
            get
            {
                if (!_tcpProtocol.HasValue)
                    LoadContent();
                return _tcpProtocol;
            }
            set
            {
                if (_tcpProtocol != value)
                {
                    _tcpProtocol = value;
                    IsModified = true;
                }
            }
        }


        /// <summary>
        /// Loads nothing; fields stay unset until a getter, GetXml or SetModifiedItemPartsAsync
        /// touches them.
        /// </summary>
        public CommunicationSplxContent(SplxProject project, ObjectId objectId) : base(project)
        {
            _objectId = objectId;
        }

        /// <summary>
        /// Builds the relative part path: for an object id whose string form is X the result is
        /// /ProjectItems/X/CommunicationParameter.xml. Being static, it can be called without an
        /// instance.
        /// </summary>
        public static Uri GetUri(ObjectId objectId)
        {
            return new Uri($"/ProjectItems/{objectId}/CommunicationParameter.xml", UriKind.Relative);
        }

        public override Uri GetUri()
        {
            return GetUri(_objectId);
        }

        /// <summary>
        /// Every value is read through its property, so any field still unset triggers a load
        /// before it is written. LINQ to XML skips null children, which is how the conditional
        /// elements are left out. FirmwareCom, the slots, ExternalIdentifier, EtuType and Rs485
        /// appear only when set, and FirmwareComRevision and the slot firmware strings only when
        /// non-empty. Firmware, FirmwareRevision, the identification strings, DeviceInterface,
        /// PCInterface and ModbusAddress are always written, and are empty when their value is
        /// null. Identification strings go into CDATA sections.
        /// </summary>
        public override XDocument GetXml()
        {
            // The Tcp element and its seven children appear only when TcpHostAddress is non-null.
            // Inside it, a null port, gateway, mask, MAC or protocol produces an empty element,
            // and the IPAddress and MacAddress values are written through their string form.
            return new XDocument(
                new XElement("CommunicationParameters",
                    new XAttribute("version", "1.1"),
                    new XElement("Firmware", Firmware.ToStringOrEmpty()),
                    new XElement("FirmwareRevision", FirmwareRevision.ToNotNull()),
                    FirmwareCom != null ? new XElement("FirmwareCom", FirmwareCom.ToStringOrEmpty()) : null,
                    !String.IsNullOrEmpty(FirmwareComRevision) ? new XElement("FirmwareComRevision", FirmwareComRevision) : null,
                    !string.IsNullOrEmpty(FirmwareSlot1) ? new XElement("FirmwareSlot1", FirmwareSlot1) : null,
                    !string.IsNullOrEmpty(FirmwareSlot2) ? new XElement("FirmwareSlot2", FirmwareSlot2) : null,
                    new XElement("OrderNumber", new XCData(OrderNumber.ToNotNull())),
                    new XElement("SerialNumber", new XCData(SerialNumber.ToNotNull())),
                    new XElement("PlantIdentifier", new XCData(PlantIdentifier.ToNotNull())),
                    new XElement("LocationIdentifier", new XCData(LocationIdentifier.ToNotNull())),
                    Slot1.HasValue ? new XElement("Slot1", Slot1.Value) : null,
                    Slot2.HasValue ? new XElement("Slot2", Slot2.Value) : null,
                    new XElement("DeviceInterface", DeviceInterface?.ToStorageString()),
                    new XElement("PCInterface", PcInterface?.ToString()),
                    new XElement("ModbusAddress", ModbusAddress?.ToAddressString()),
                    ExternalIdentifier.HasValue ? new XElement("ExternalIdentifier", ExternalIdentifier.Value) : null,
                    EtuType.HasValue ? new XElement("EtuType", EtuType.Value) : null,
                    Rs485Protocol.HasValue ? new XElement("Rs485", new XElement("Protocol", Rs485Protocol.Value)) : null,
                    TcpHostAddress != null
                        ? new XElement("Tcp",
                            new XElement("HostAddress", TcpHostAddress?.ToHostString()),
                            new XElement("Port", TcpPort?.ToStorageString()),
                            new XElement("GatewayPort", TcpGatewayPort?.ToStorageString()),
                            new XElement("Gateway", TcpGateway),
                            new XElement("SubnetMask", TcpSubnetMask),
                            new XElement("MacAddress", TcpMacAddress),
                            new XElement("Protocol", TcpProtocol?.ToStorageString())
                        )
                        : null
                    )
            );
        }

        /// <summary>
        /// Every assignment is guarded by an unset check, so fields already set by setters or
        /// SetModifiedItemPartsAsync keep their in-memory value and only the gaps are filled from
        /// the stored document. Elements read with ?. are optional and leave the field null when
        /// absent. Firmware, DeviceInterface, PCInterface, ModbusAddress and Tcp/HostAddress are
        /// read without it.
        /// </summary>
        protected override void LoadContent(XDocument xml)
        {
            var p = xml.GetElement("CommunicationParameters");
            if(_firmware == null)
                _firmware = p.GetElement("Firmware").GetValue<Version>();
            // FirmwareRevision, FirmwareComRevision, the slot firmware strings and the
            // identification strings all go through the same null-guarded helper.
            LoadStringContent(ref _firmwareRevision, p, "FirmwareRevision");
            if(_firmwareCom == null)
                _firmwareCom = p.GetElement("FirmwareCom")?.GetValue<Version>();
            LoadStringContent(ref _firmwareComRevision, p, "FirmwareComRevision");
            LoadStringContent(ref _firmwareSlot1, p, "FirmwareSlot1");
            LoadStringContent(ref _firmwareSlot2, p, "FirmwareSlot2");
            LoadStringContent(ref _orderNumber, p, "OrderNumber");
            LoadStringContent(ref _serialNumber, p, "SerialNumber");
            LoadStringContent(ref _plantIdentifier, p, "PlantIdentifier");
            LoadStringContent(ref _locationIdentifier, p, "LocationIdentifier");
            if(!_slot1.HasValue)
                _slot1 = p.GetElement("Slot1")?.GetValue<int>();
            if(!_slot2.HasValue)
                _slot2 = p.GetElement("Slot2")?.GetValue<int>();
            if(!_deviceInterface.HasValue)
                _deviceInterface = p.GetElement("DeviceInterface").GetValue<DeviceInterfaceId>();
            if(!_pcInterface.HasValue)
                _pcInterface = p.GetElement("PCInterface").GetValue<PcInterfaceId>();
            if(_modbusAddress == null)
                _modbusAddress = p.GetElement("ModbusAddress").GetValue<DeviceAddress>();
            if(!_externalIdentifier.HasValue)
                _externalIdentifier = p.GetElement("ExternalIdentifier")?.GetValue<int>();
            if(!_etuType.HasValue)
                _etuType = p.GetElement("EtuType")?.GetValue<int>();
            // The Rs485 and Tcp containers are looked up once and shared by their child reads.
            var rs485 = p.GetElement("Rs485");
            if (!_rs485Protocol.HasValue)
                _rs485Protocol = rs485.GetElement("Protocol")?.GetValue<int>();
            var tcp = p.GetElement("Tcp");
            if (_tcpHostAddress == null)
                _tcpHostAddress = tcp.GetElement("HostAddress").GetValue<HostAddress>();
            // When the read yields an empty TcpPort, IfEmpty substitutes Core.Com.TcpPort.Modbus.
            // So after a load both the port and the gateway port hold a value.
            if (!_tcpPort.HasValue)
                _tcpPort = tcp.GetElement("Port").GetValue(new TcpPort()).IfEmpty(Core.Com.TcpPort.Modbus);
            if (!_tcpGatewayPort.HasValue)
                _tcpGatewayPort = tcp.GetElement("GatewayPort").GetValue(new TcpPort()).IfEmpty(Core.Com.TcpPort.Modbus);
            if (_tcpGateway == null)
                _tcpGateway = tcp.GetElement("Gateway")?.GetValue<IPAddress>();
            if (_tcpSubnetMask == null)
                _tcpSubnetMask = tcp.GetElement("SubnetMask")?.GetValue<IPAddress>();
            if (!_tcpMacAddress.HasValue)
                _tcpMacAddress = tcp.GetElement("MacAddress")?.GetValue(new MacAddress());
            // Unlike the other TCP values, Protocol is found from the root with the two-name
            // GetElement path rather than through tcp.
            if (!_tcpProtocol.HasValue)
                _tcpProtocol = p.GetElement("Tcp", "Protocol").GetValue<ProtocolId>();
        }

        /// <summary>
        /// Shared guard for the string fields: it reads the named child only while the field is
        /// still null, and passes null as the default value.
        /// </summary>
        private void LoadStringContent(ref string s, XElement p, string elementName)
        {
            if(s == null)
                s = p.GetElement(elementName).GetValue(null);
        }

        /// <summary>
        /// Items that are not IDevice are ignored. The properties flag and the com-interface flag
        /// are handled independently, properties first. Fields are written directly rather than
        /// through the setters, so each branch that runs sets IsModified whether or not any value
        /// actually changed.
        /// </summary>
        public async Task SetModifiedItemPartsAsync(IProjectItem item)
        {
            var device = item as IDevice;
            if(device != null)
            {
                if(item.Flags.IsModifiedProperties)
                {
                    // Falls back to DefaultPropertyValueToStorageMapping when the device offers no
                    // mapping service; only Slot1 is resolved through it.
                    var properties = device.GetService<IPropertyValueToStorageMapping>() ?? new DefaultPropertyValueToStorageMapping();
                    var parameterset = await device.GetPropertiesAsync().ConfigureAwait(false);
                    // A compare id missing from the parameter set leaves the field null, so a
                    // later read of that property calls LoadContent again.
                    _firmware = parameterset.GetByCompareId("Firmware")?.Value.ToVersion();
                    _firmwareRevision = parameterset.GetByCompareId("FirmwareRevision")?.Value.ToStorageString();
                    _firmwareCom = parameterset.GetByCompareId("FirmwareCom")?.Value.ToVersion();
                    _firmwareComRevision = parameterset.GetByCompareId("FirmwareComRevision")?.Value.ToStorageString();
                    _firmwareSlot1 = parameterset.GetByCompareId("FirmwareSlot1")?.Value.ToStorageString();
                    _firmwareSlot2 = parameterset.GetByCompareId("FirmwareSlot2")?.Value.ToStorageString();
                    _orderNumber = parameterset.GetByCompareId("OrderNumber")?.Value.ToStorageString();
                    _serialNumber = parameterset.GetByCompareId("SerialNumber")?.Value.ToStorageString();
                    _plantIdentifier = parameterset.GetByCompareId("PlantIdentifier")?.Value.ToStorageString();
                    _locationIdentifier = parameterset.GetByCompareId("LocationIdentifier")?.Value.ToStorageString();
                    _slot1 = properties.GetSlot1(parameterset);
                    // Slot2 comes from the plugged-module parameter, and EtuType from the ETU
                    // parameter, both converted with ToInt.
                    _slot2 = parameterset.GetByCompareId("Slot2_PluggedModule")?.Value.ToInt();
                    _etuType = parameterset.GetByCompareId("ETU")?.Value.ToInt();
                    IsModified = true;
                }
                if(item.Flags.IsModifiedComInterface)
                {
                    var communicationInterface = await device.GetComInterfaceAsync().ConfigureAwait(false);
                    _pcInterface = communicationInterface.PcInterfaceId;
                    _deviceInterface = communicationInterface.DeviceInterfaceId;
                    _modbusAddress = communicationInterface.DeviceAddress;
                    _externalIdentifier = communicationInterface.ExternalIdentifier;
                    // The parameter set is fetched again here because this branch can run without
                    // the properties branch.
                    var parameterset = await device.GetPropertiesAsync().ConfigureAwait(false);
                    string compareId = "";
                    // The RS485 protocol parameter is taken from whichever slot field equals 1,
                    // with slot 1 checked first. These are the current field values, freshly read
                    // from the device only if the properties branch above also ran.
                    if (this._slot1 == 1)
                    {
                        compareId = "Slot1_RS485_Protocol";
                    }
                    else if (this._slot2 == 1)
                    {
                        compareId = "Slot2_RS485_Protocol";
                    }
                    var rs485Protocol = parameterset.GetByCompareId(compareId);

                    // _rs485Protocol is overwritten only when a parameter was found; otherwise its
                    // earlier value remains.
                    if (rs485Protocol != null)
                        _rs485Protocol = rs485Protocol.Value.ToInt();
                    // For a non-TCP interface the cast gives null and every TCP field is cleared
                    // to null. For a TCP interface the port comes from the host address, while the
                    // gateway port, gateway, subnet mask and MAC address are awaited one after
                    // another.
                    var tcpInterface = communicationInterface as ITcpComInterface;
                    _tcpHostAddress = tcpInterface?.HostAddress;
                    _tcpPort = tcpInterface?.HostAddress.TcpPort;
                    if (tcpInterface != null)
                    {
                        var p= await tcpInterface.GetGatewayPortAsync().ConfigureAwait(false);
                        _tcpGatewayPort = p;
                    }
                    else
                    {
                        _tcpGatewayPort = null;
                    }
                    // The protocol id is read through IComInterface and is null when the interface
                    // is not a TCP one.
                    _tcpProtocol = (tcpInterface as IComInterface)?.ProtocolId;
                    if (tcpInterface != null)
                    {
                        var p = await tcpInterface.GetGatewayAsync().ConfigureAwait(false);
                        _tcpGateway = p;
                        p = await tcpInterface.GetSubnetMaskAsync().ConfigureAwait(false);
                        _tcpSubnetMask = p;
                        var mp = await tcpInterface.GetMacAddressAsync().ConfigureAwait(false);
                        _tcpMacAddress = mp;
                    }
                    else
                    {
                        _tcpGateway = null;
                        _tcpSubnetMask = null;
                        _tcpMacAddress = null;
                    }

                    IsModified = true;
                }
            }
        }
    }
}
