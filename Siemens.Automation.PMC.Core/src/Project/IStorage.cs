/*
 * A project store with an open step taking a parameter and an OpenType, load steps for the project
 * and its items, save steps and byte export. SaveAsync's options default to null; SaveAsAsync's
 * have no default.
 */
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.Project
{
    public interface IStorage: IAsyncDisposable
    {
        ProjectStorageId StorageId { get; }
        Task OpenAsync(object parameter, Project.OpenType openType);
        Task SaveAsync(IProject project, ISaveOptions options = null);
        Task SaveAsAsync(IProject project, ISaveOptions options);
        Task LoadProjectAsync(IProject project);
        Task LoadProjectItemsAsync(IProject project);
        Task<byte[]> GetSplxBytesAsync();
    }
}
