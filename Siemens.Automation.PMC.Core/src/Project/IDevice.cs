/*
 * A project item that also holds parameter sets and is disposed asynchronously. Cloud data and the
 * com interface are fetched asynchronously, while IsCloudDataLoaded is a synchronous check.
 */
using System;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
    public interface IDevice: IParameterSetContainer, IProjectItem, IAsyncDisposable
    {
        bool IsCloudDataLoaded { get; }
        IRuntime Runtime { get; }
        Task<ICloudData> GetCloudDataAsync();
        Task<IComInterface> GetComInterfaceAsync();
        Task SetComInterfaceAsync(IComInterface value);
    }
}
