/*
 * Derives the device's archive data provider from the shared base and passes the clock straight
 * through, adding nothing of its own.
 */
using System.Collections.Concurrent;
using Siemens.Automation.PMC.Core.Archive;
using Siemens.Automation.PMC.Core.Project;
using NodaTime;

namespace Siemens.Automation.PMC.Device.Sentron3WL.Archive
{
    public class ArchiveDataProvider : ArchiveDataProviderBase
    {
        public ArchiveDataProvider(IClock clock) : base(clock)
        {
        }
    }
}
