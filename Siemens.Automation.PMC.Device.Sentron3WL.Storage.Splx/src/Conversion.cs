/*
 * Registers a project converter for one device type, which rewrites the stored COM35 firmware
 * version property when a project is converted.
 */
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Storage.Splx;
using Siemens.Automation.PMC.Storage.Splx.Conversion;
using System.Threading.Tasks;
namespace Siemens.Automation.PMC.Device.Sentron3WL.Storage.Splx
{
    public static class Conversion
    {
        public static void Register(IDependencyBuilder builder)
        {
            // Binds the converter to this device's type id through the shared generic
            // registration.
            Siemens.Automation.PMC.Storage.Splx.Conversion.Conversion.Register<ProjectConverterToV315>(builder, Sentron3WL.TypeId);
        }
    }

    [ProjectConverter(Project.ReleaseVersion.V2_0_0)]
    public class ProjectConverterToV315 : IProjectConverter
    {
        Task IProjectConverter.ConvertAsync(SplxProjectItem item)
        {
            // Maps "V1.0.1" to "V1.0"; every other value, including "V1.0" itself, becomes "V1.1".
            item.Properties.UpdateEntry("COM35 firmware version", (value) => value == "V1.0.1" ? "V1.0" : "V1.1");

            return Task.CompletedTask;
        }
    }
}
