/*
 * Marks a converter class with its release version, which Conversion.Register reads to key the
 * registration.
 */
using System;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Storage.Splx.Conversion
{
    public class ProjectConverterAttribute : Attribute
    {
        public Project.ReleaseVersion ReleaseVersion { get; }

        public ProjectConverterAttribute(Project.ReleaseVersion releaseVersion)
        {
            ReleaseVersion = releaseVersion;
        }
    }
}
