/*
 * Gets and sets the current project asynchronously and is disposable.
 */
using System;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.Project
{
    public interface IProjectService: IDisposable
    {
        Task<IProject> GetCurrentAsync();
        Task SetCurrentAsync(IProject project);
    }
}
