/*
 * Reports a fixed, empty folder as the backup location for transactional saves.
 */
using Autofac;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet;

namespace Siemens.Automation.PMC
{
    public class FileBackupLocation : ITransactionalSaveBackupLocation
    {
        public string Folder => "";
    }
}
