/*
 * Places backups in a ".backup" subfolder. The parent is the user profile by default. Otherwise it
 * is the given path when that is an existing directory, or the directory containing it when it is
 * not.
 */
using System;
using System.IO;



namespace Siemens.Automation.PMC.Core
{
    public class DefaultTransactionalSaveBackupLocation: ITransactionalSaveBackupLocation
    {
        private readonly string _folder;

        public DefaultTransactionalSaveBackupLocation(): this(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile))
        {
        }
        
        public DefaultTransactionalSaveBackupLocation(string location)
        {
            // A path that is not an existing directory is treated as a file, so a path such as
            // C:\data\project.xml yields C:\data.
            _folder = Directory.Exists( location )
                          ? location
                          : Path.GetDirectoryName(location);

        }

        string ITransactionalSaveBackupLocation.Folder
        {
            get { return Path.Combine(_folder, ".backup"); }
        }
    }
}
