/*
 * A project that opens from storage, saves, and is disposed asynchronously. It exposes its change
 * handler, master data container and items.
 */
using System;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
    public interface IProject: IAsyncDisposable
    {
        IChangeHandler Changes { get; }
        IParameterSetContainer MasterData { get; }
        IProjectItems Items { get; }

        Task SetMasterDataAsync(IParameterSetContainer masterData);

        /// <summary>
        /// openType defaults to ReadWriteLocked. SaveAsync's options default to null, SaveAsAsync's
        /// have no default, and GetSplxBytesAsync returns bytes.
        /// </summary>
        Task OpenAsync(ProjectStorageId storageId, object storageParameter, Project.OpenType openType = Project.OpenType.ReadWriteLocked);
        Task SaveAsync(ISaveOptions options = null);
        Task SaveAsAsync(ISaveOptions options);
        Task<byte[]> GetSplxBytesAsync();
    }
}
