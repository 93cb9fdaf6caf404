/*
 * Archive data provider for this device type; it passes the clock to the shared base.
 */
using NodaTime;
using Siemens.Automation.PMC.Core.Archive;

namespace Siemens.Automation.PMC.Device.Sentron3VA.Archive
{
  public class ArchiveDataProvider : ArchiveDataProviderBase
  {
    public ArchiveDataProvider(IClock clock)
      : base(clock)
    {
    }
  }
}
