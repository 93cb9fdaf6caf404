/*
 * Provides data-point access for the PowerCenter 1000 and for devices that sit under one, building
 * on the delayed-acknowledge base feature. Holding-register reads are built with the one-by-one
 * telegram helper. The data point that reports delayed acknowledge command status is looked up
 * once and then cached. For the PowerCenter 1000 type it comes from the device's own properties,
 * and for any other type it comes from the gateway parent found through the device's links.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PowerCenter1000
{
    public class CommunicationFeatureDataPointsPowerCenter1000 : CommunicationFeatureDataPointsDelayedAcknowledge
    {
        private IDataPointAddress _delayedAcknowledgeDataPointAddress;

        public CommunicationFeatureDataPointsPowerCenter1000(IDevice device, IModbusStructureFactory structureFactory, ISystemTimeZone systemTimeZone)
            : base(device, structureFactory, systemTimeZone)
        {
        }

        protected override async Task<IEnumerable<ModbusRegisterTelegram>> GetReadRegisterTelegramsAsync(IReadOnlyCollection<IDataPointAddress> readHoldingRegisterAddresses)
        {
            // Only the accessor's telegram list is returned, and those telegrams are built one by
            // one from the given addresses.
            var modbusRegisterAccessor = await ModbusRegisterAccessor.CreateOneByOneTelegramsAsync(readHoldingRegisterAddresses).ConfigureAwait(false);
            return modbusRegisterAccessor.Telegrams;
        }

        protected override async Task<IDataPointAddress> GetDelayedAcknowledgeDataPointAddressAsync()
        {
            // A null lookup result is not cached, so the lookup runs again on the next call until
            // a value is found.
            if (_delayedAcknowledgeDataPointAddress == null)
            {
                IParameterSetItemInstances properties;
                //Check if the device is PC1000 depending on this property we need to read the parameter
                if (Device.TypeId == global::Siemens.Automation.PMC.Device.PowerCenter1000.PowerCenter1000.TypeId)
                {
                    properties = await ((IParameterSetContainer)Device).GetPropertiesAsync().ConfigureAwait(false);
                }
                else
                {
                    var links = await Device.GetLinksAsync().ConfigureAwait(false);
                    // Any other type must have a gateway parent that is a parameter-set container,
                    // or the cast below throws.
                    var topologyRoot = await links.GetGatewayParentAsync().ConfigureAwait(false);
                    properties = await ((IParameterSetContainer)topologyRoot).GetPropertiesAsync().ConfigureAwait(false);
                }
                _delayedAcknowledgeDataPointAddress = properties.Get<IDataPointAddress>("PARAM_DELAYED_ACKNOWLEDGE_COMMAND_STATUS");
            }
            return _delayedAcknowledgeDataPointAddress;
        }
    }
}
