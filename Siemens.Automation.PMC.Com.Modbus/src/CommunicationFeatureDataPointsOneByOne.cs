/*
 * Data-point feature whose read telegrams come from the accessor's one-by-one telegram builder;
 * everything else is inherited from CommunicationFeatureDataPoints.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Com.Modbus
{
    public class CommunicationFeatureDataPointsOneByOne : CommunicationFeatureDataPoints
    {
        public CommunicationFeatureDataPointsOneByOne(IDevice device, IModbusStructureFactory structureFactory, ISystemTimeZone systemTimeZone) : base(device, structureFactory, systemTimeZone) { }

        protected override async Task<IEnumerable<ModbusRegisterTelegram>> GetReadRegisterTelegramsAsync(IReadOnlyCollection<IDataPointAddress> readHoldingRegisterAddresses)
        {
            // Only the Telegrams collection of the builder's result is returned to the base class.
            var telegrams =
                await ModbusRegisterAccessor.CreateOneByOneTelegramsAsync(readHoldingRegisterAddresses).ConfigureAwait(false);
            return telegrams.Telegrams;
        }
    }
}
