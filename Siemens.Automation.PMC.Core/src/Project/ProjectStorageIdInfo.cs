/*
 * Wraps a storage kind's registration data and, on request, invokes its named configuration method
 * with a dependency builder.
 */
using System.Reflection;

namespace Siemens.Automation.PMC.Core.Project
{
    internal class ProjectStorageIdInfo
    {
        private readonly ProjectStorageIdInfoRegistrationData _data;

        private ProjectStorageIdInfo(ProjectStorageIdInfoRegistrationData data)
        {
            _data = data;
        }

        internal static ProjectStorageIdInfo Create(ProjectStorageIdInfoRegistrationData data)
        {
            return new ProjectStorageIdInfo(data);
        }

        internal void InvokeConfigureMethod(IDependencyBuilder builder)
        {
            // Only methods declared on ConfigureType itself are found and called statically with
            // the builder; a missing method silently does nothing.
            _data.ConfigureType.GetTypeInfo().GetDeclaredMethod(_data.ConfigureMethodName)?.Invoke(null, new object[] { builder });
        }
    }
}
