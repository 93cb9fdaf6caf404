/*
 * Keeps one shared project for the whole application as a cached task, guarded by a one-slot
 * semaphore. The first CreateOrGetProjectAsync call starts opening or creating the project, and
 * later calls await that same task. GetProjectAsync without arguments returns the cached project,
 * or null if there is none. ClearProject drops the cache so that the next create call starts a new
 * project. The overload that takes a container and a path opens a separate project that is never
 * cached.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Storage.Splx;

namespace Siemens.Automation.PMC.App.Common
{
    /// <summary>
    /// Provides access to the project-object. Can be used anywhere in the application.
    /// </summary>
    public static class ProjectHandler
    {
        /// <summary>
        /// Count 1 lets only one caller at a time check or replace the cached task.
        /// </summary>
        private static readonly SemaphoreSlim _projectLock = new SemaphoreSlim(1);
        /// <summary>
        /// The task is cached instead of the project, so concurrent callers all await the same
        /// creation. A faulted task stays cached, and every later call rethrows its exception until
        /// ClearProject runs.
        /// </summary>
        private static Task<IProject> _project;

        /// <summary>
        /// Only the reference is dropped, without taking the lock; the project it pointed to is not
        /// touched here.
        /// </summary>
        public static void ClearProject()
        {
            _project = null;
        }

        /// <summary>
        /// Returns the project-object
        /// </summary>
        /// <returns>IProject - Project Object</returns>
        public static async Task<IProject> GetProjectAsync()
        {
            await _projectLock.WaitAsync();
            try
            {
                if (_project == null)
                    return null;
                // The cached task is awaited while the lock is held, so a create call waiting for
                // the lock stays blocked until the project is ready.
                return await _project.ConfigureAwait(false);
            }
            finally
            {
                _projectLock.Release();
            }
        }

        /// <summary>
        /// Creates a project-object with a file and a project name
        /// </summary>
        /// <param name="container">IoC container</param>
        /// <param name="projectPath">File path and Name</param>
        /// <param name="projectName">Name of the project</param>
        /// <returns>IProject - Project Object</returns>
        public static async  Task<IProject> CreateOrGetProjectAsync(IContainer container, string projectPath, string projectName)
        {
            await _projectLock.WaitAsync();
            try
            {
                // A task is started only when none is cached. Later calls with another path or
                // name get the first project back unchanged.
                _project ??= Task.Run(async () =>
                {
                    IProject project;
                    if (File.Exists(projectPath))
                    {
                        project = container.Resolve<IProject>();
                        try
                        {
                            await project.OpenAsync(Splx.ProjectStorageId, projectPath)
                                .ConfigureAwait(false);
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e);

                            // Fallback in case of problems while opening project
                            var count = 0;
                            // Looks for the first free numbered name to move the unreadable file
                            // to. For example, if "Project.splx_0" and "Project.splx_1" exist,
                            // count ends at 2 and the file becomes "Project.splx_2".
                            while (File.Exists($"{projectPath}_{count}"))
                            {
                                count++;
                            }

                            // The project that failed to open is disposed before its file is
                            // moved. A fresh, empty project is then resolved and later saved under
                            // the original path.
                            await project.DisposeAsync().ConfigureAwait(false);
                            File.Move(projectPath, $"{projectPath}_{count}"); // Move the file with exists
                            project = container.Resolve<IProject>();
                        }
                    }
                    else
                    {
                        project = container.Resolve<IProject>();
                    }

                    // Name, version and description are written inside one change scope on every
                    // run. This overwrites the values of an existing project that opened
                    // successfully as well.
                    var properties = await project.MasterData.GetPropertiesAsync().ConfigureAwait(false);

                    await Using.Async(project.Changes.Begin(), () =>
                    {
                        project.MasterData.Name = projectName;
                        properties.Get<IProperty>("Version").Value.SetValue("V1.3.7");
                        properties.Get<IProperty>("Description").Value.SetValue("0.000000, 0.000000");
                    }).ConfigureAwait(false);

                    // Saving here guarantees the file exists at the given path once the task
                    // completes, including for a project that was newly created.
                    await project.SaveAsAsync(
                        new SaveOptions() {StorageId = Splx.ProjectStorageId, Parameter = projectPath})
                        .ConfigureAwait(false); // To Create the file
                    return project;
                });
            }
            finally
            {
                // The lock is released as soon as the task is cached, not when it finishes. The
                // await below runs outside the lock, so several callers can await the same task at
                // the same time.
                _projectLock.Release();
            }
            return await _project.ConfigureAwait(false);
        }

        /// <summary>
        /// Opens a project-object from a file
        /// </summary>
        /// <param name="container">IoC container</param>
        /// <param name="filePath">File path and Name</param>
        /// <returns>IProject - Project Object</returns>
        public static async Task<IProject> GetProjectAsync(IContainer container, string filePath)
        {
            // Each call resolves a new, uncached project. A missing file returns that project
            // unopened, and a failure while opening writes the exception to the console and
            // returns null.
            return await Task.Run(async () =>
            {
                var project = container.Resolve<IProject>();
                if (File.Exists(filePath))
                {
                    try
                    {
                        await project.OpenAsync(Splx.ProjectStorageId, filePath).ConfigureAwait(false);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e);

                        return null;
                    }
                }
                return project;
            }).ConfigureAwait(false);
        }
    }
}
