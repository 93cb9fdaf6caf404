/*
 * Manages the app's project folder, "Sentron Files/Projects" under the external files directory,
 * and the "Sentron Files" folder above it, which holds error logs. It creates and saves new SPLX
 * projects there, builds file paths inside it and can empty it.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Autofac;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Storage.Splx;
using SentronA.Activities;

namespace SentronA._Helper
{
    internal static class SplxFileUtility
    {
        internal static async Task<IProject> CreateProjectAsync(string fileName)
        {
            // The project comes from the app container; it is named and then saved as an SPLX file
            // with the given name in the project folder.
            var project = MainActivity.Container.Resolve<IProject>();
            var projectFilePath = Path.Combine(DefaultPath, fileName);
            project.MasterData.Name = "Project_devices";

            await project.SaveAsAsync(new SaveOptions
            {
                StorageId = Siemens.Automation.PMC.Storage.Splx.Splx.ProjectStorageId,
                Parameter = projectFilePath
            }).ConfigureAwait(false);

            return project;
        }

        internal static void DeleteFiles()
        {
            var directoryInfo = new DirectoryInfo(DefaultPath);

            var dir = new Java.IO.File(DefaultPath);
            // A missing folder is created and the method returns, since there is nothing to
            // delete. Otherwise only files directly in the folder are deleted, not subfolders.
            if (!dir.Exists())
            {
                dir.Mkdirs();
                return;
            }
            directoryInfo.GetFiles().ForEach(x => x.Delete());
        }

        internal static string GetFilePath(string fileName = null)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                // A null or empty name yields a local-time name made of Project_ followed by day,
                // month, year, hours, minutes and seconds.
                return Path.Combine(DefaultPath, $"Project_{DateTime.Now:ddMMyyyyHHmmss}.splx");
            }
            return Path.Combine(DefaultPath, fileName);
        }

        public static string DefaultPath
        {
            get
            {
                var defaultPath = Path.Combine(Android.App.Application.Context.GetExternalFilesDir(null).AbsolutePath, "Sentron Files",
                    "Projects");
                return defaultPath;
            }
        }

        internal static string GetErrorLogPath(string fileName)
        {
            return Path.Combine(ErrorLogPath, fileName);
        }

        private static string ErrorLogPath
        {
            get
            {
                var defaultPath = Path.Combine(Android.App.Application.Context.GetExternalFilesDir(null).AbsolutePath, "Sentron Files");
                return defaultPath;
            }
        }
    }
}
