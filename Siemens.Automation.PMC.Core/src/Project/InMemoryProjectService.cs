/*
 * Keeps a single current project in memory and disposes it when a different project replaces it or
 * when the service is disposed.
 */
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.Project
{
  /// <summary>
  /// Defines a factory for creating in-memory projects.
  /// </summary>
  public class InMemoryProjectService : IProjectService
  {
    private IProject _project;

    public InMemoryProjectService()
    {
    }

    public void Dispose()
    {
      // Blocks on DisposeAsync with Wait, so a failure during disposal surfaces as
      // AggregateException.
      _project?.DisposeAsync().Wait();
    }

    Task<IProject> IProjectService.GetCurrentAsync()
    {
      return Task.FromResult(_project);
    }

    async Task IProjectService.SetCurrentAsync(IProject project)
    {
      // Setting the same instance again does not dispose it. GetCurrentAsync returns null until a
      // project is set.
      if (_project != null && !ReferenceEquals(_project, project))
      {
        await _project.DisposeAsync().ConfigureAwait(false);
      }

      _project = project;
    }
  }
}
