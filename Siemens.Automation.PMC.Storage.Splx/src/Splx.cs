/*
 * Supplies the storage id for this format and the dependency setup tied to it. The id is
 * registered on first read under number 2. The registration data points back to Configure by type
 * and method name. Configure registers the file storage device and the storage types against that
 * id.
 */
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Storage.Splx
{
    public static class Splx
    {
        private static ProjectStorageId _projectStorageId;
        public static ProjectStorageId ProjectStorageId
        {
            get
            {
                // The id is registered only while the field still equals Empty, so later reads
                // return the cached value.
                if (_projectStorageId == ProjectStorageId.Empty)
                {
                    ProjectStorageIdInfoRegistrationData configuration = new ProjectStorageIdInfoRegistrationData
                        {ConfigureType = typeof(Splx), ConfigureMethodName = nameof(Configure)};
                    _projectStorageId = ProjectStorageId.Register(2, configuration);
                }

                return _projectStorageId;
            }
        }

        public static void Configure(IDependencyBuilder builder)
        {
            // Reading ProjectStorageId here registers the id if no earlier read has done so.
            builder.RegisterProjectStorage<FileStorage.FileStorageDevice>(ProjectStorageId);
            builder.RegisterType<FileStorage, IStorage>(ProjectStorageId);

            builder.RegisterType<FileStorage, IStorage>(false);

            builder.RegisterType<Conversion.ProjectConverterFactory, Conversion.IProjectConverterFactory>(false);
        }
    }
}
