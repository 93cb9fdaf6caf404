/*
 * Names the type and static method, Configure by default, that configure a storage kind.
 */
using System;

namespace Siemens.Automation.PMC.Core.Project
{
    public class ProjectStorageIdInfoRegistrationData
    {
        public Type ConfigureType { get; set; }
        public string ConfigureMethodName { get; set; } = "Configure";
    }
}
