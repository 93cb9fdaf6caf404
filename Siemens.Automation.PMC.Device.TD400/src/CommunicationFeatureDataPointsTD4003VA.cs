/*
 * Extends the 3VA data-point feature to decide how holding-register reads are split into Modbus
 * telegrams. On the first read, each instance checks the Firmware property of the gateway parent
 * once, and multi-register telegrams are allowed only when that version is above 1.0. Several
 * registers are combined per telegram only when this is allowed and the device's com interface is
 * front side bus. The custom PDU data length limits the size of these combined telegrams. In every
 * other case each register gets its own telegram.
 */
using System;
using Siemens.Automation.PMC.Core.Com;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Resources;
using JetBrains.Annotations;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Sentron3VA;

namespace Siemens.Automation.PMC.Device.TD400
{
    public class CommunicationFeatureDataPointsTD4003VA : CommunicationFeatureDataPoints3VA
    {
        private bool _multiRegisterRequestAllowed;
        private bool _multiRegisterRequirementChecked;
        private readonly ICustomPduLength _customPduLength;
        
        public CommunicationFeatureDataPointsTD4003VA([NotNull] IDevice device, [NotNull] IModbusStructureFactory structureFactory, [NotNull] ISystemTimeZone systemTimeZone,
            [NotNull] ICustomPduLength customPduLength) :
            base(device, structureFactory, systemTimeZone)
        {
            _customPduLength = customPduLength;
        }

        protected override async Task<IEnumerable<ModbusRegisterTelegram>> GetReadRegisterTelegramsAsync(IReadOnlyCollection<IDataPointAddress> readHoldingRegisterAddresses)
        {
            if (!_multiRegisterRequirementChecked)
            {
                // The flag is set before the awaits, so a lookup that finds no parent or fails is
                // never retried, and reads then stay one register per telegram.
                _multiRegisterRequirementChecked = true;
                var parent = await (await ((IProjectItem) Device).GetLinksAsync().ConfigureAwait(false)).GetGatewayParentAsync().ConfigureAwait(false);
                if (parent != null)
                {
                    var firmwareProperty = (await ((IParameterSetContainer) parent).GetPropertiesAsync().ConfigureAwait(false)).Get<IProperty>("Firmware");
                    // The parsed version must be strictly greater than 1.0, so firmware reporting
                    // exactly 1.0 keeps one-by-one reads.
                    _multiRegisterRequestAllowed = firmwareProperty.Value.ToVersion(2) > new Version(1, 0);
                }                
            }

            if (_multiRegisterRequestAllowed && await Device.GetComInterfaceAsync().ConfigureAwait(false) is var comInterface && comInterface?.DeviceInterfaceId == DeviceInterfaceId.FrontSideBus)
            {
                return (await ModbusRegisterAccessor.CreateAsync(readHoldingRegisterAddresses, (int)_customPduLength. DataLength).ConfigureAwait(false)).Telegrams;
            }

            return (await ModbusRegisterAccessor.CreateOneByOneTelegramsAsync(readHoldingRegisterAddresses).ConfigureAwait(false)).Telegrams;
        }
    }
}
