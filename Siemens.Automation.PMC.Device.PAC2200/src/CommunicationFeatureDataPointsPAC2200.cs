/*
 * Adapts the shared data-point communication feature to the PAC2200: construction passes straight
 * to the base, and the only change is a read-file-record configuration whose record number offset
 * is -1.
 */
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC2200
{	
    public class CommunicationFeatureDataPointsPAC2200 : CommunicationFeatureDataPoints
    {
        public CommunicationFeatureDataPointsPAC2200(IDevice device, IModbusStructureFactory structureFactory, ISystemTimeZone systemTimeZone) : base(device, structureFactory, systemTimeZone)
        {
        }

        protected override IReadFileRecordConfiguration GetReadFileRecordConfiguration()
        {
            return new ReadFileRecordConfiguration { RecordNumberOffset = -1 };
        }
    }
}
