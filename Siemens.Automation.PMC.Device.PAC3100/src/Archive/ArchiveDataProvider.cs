/*
 * Archive data provider for this device; it only passes the clock to the base class.
 */
using NodaTime;
using Siemens.Automation.PMC.Core.Archive;

namespace Siemens.Automation.PMC.Device.PAC3100.Archive
{
    public class ArchiveDataProvider : ArchiveDataProviderBase
    {
        public ArchiveDataProvider(IClock clock) : base(clock)
        {
        }
    }
}
