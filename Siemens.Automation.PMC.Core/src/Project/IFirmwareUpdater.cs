/*
 * Runs an update asynchronously from a source version designator and a data stream, with a culture
 * and a cancellation token.
 */
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.Project
{
    public interface IFirmwareUpdater
    {
        Task UpdateAsync(VersionDesignator sourceVersion, Stream stream, CultureInfo culture, CancellationToken token);
    }
}
