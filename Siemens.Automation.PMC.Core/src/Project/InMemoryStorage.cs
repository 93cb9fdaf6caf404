/*
 * Project storage that keeps nothing. Opening, loading and saving complete at once without doing
 * any work, and the project bytes are an empty array.
 */
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.Project
{
  public class InMemoryStorage : IStorage
  {
    ProjectStorageId IStorage.StorageId => ProjectStorageId.InMemory;

    Task IAsyncDisposable.DisposeAsync()
    {
      return Task.CompletedTask;
    }

    Task<byte[]> IStorage.GetSplxBytesAsync()
    {
      // Callers get a zero-length array, never null.
      return Task.FromResult(new byte[0]);
    }

    Task IStorage.LoadProjectAsync(IProject project)
    {
      return Task.CompletedTask;
    }

    Task IStorage.LoadProjectItemsAsync(IProject project)
    {
      return Task.CompletedTask;
    }

    Task IStorage.OpenAsync(object parameter, Project.OpenType openType)
    {
      return Task.CompletedTask;
    }

    Task IStorage.SaveAsAsync(IProject project, ISaveOptions options)
    {
      return Task.CompletedTask;
    }

    Task IStorage.SaveAsync(IProject project, ISaveOptions options)
    {
      return Task.CompletedTask;
    }
  }
}
