/*
 * Supplies archive data for this device entirely through the base provider, passing along the
 * injected clock.
 */
using NodaTime;
using Siemens.Automation.PMC.Core.Archive;

namespace Siemens.Automation.PMC.Device.PAC3200.Archive
{
    public class ArchiveDataProvider: ArchiveDataProviderBase
    {
        public ArchiveDataProvider(IClock clock) : base(clock) { }
    }
}
