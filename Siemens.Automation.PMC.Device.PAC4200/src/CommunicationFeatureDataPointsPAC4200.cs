/*
 * Adapts the shared data-point communication feature to the PAC4200 by passing the device,
 * structure factory and time zone straight to the base class and changing only the configuration
 * used for reading file records.
 */
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC4200
{
    public class CommunicationFeatureDataPointsPAC4200 : CommunicationFeatureDataPoints
    {
        public CommunicationFeatureDataPointsPAC4200(IDevice device, IModbusStructureFactory structureFactory, ISystemTimeZone systemTimeZone) : base(device, structureFactory, systemTimeZone) { }

        protected override IReadFileRecordConfiguration GetReadFileRecordConfiguration()
        {
            // Sets a record number offset of -1 for file record reads; any other read-file-record
            // settings keep their initializer defaults.
            return new ReadFileRecordConfiguration {RecordNumberOffset = -1};
        }
    }
}
