/*
 * Registers a converter class as an IProjectConverter under a type id and a release version. The
 * version comes either from the class's ProjectConverterAttribute or from an explicit argument.
 */
using System.Reflection;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Storage.Splx.Conversion
{
    public static class Conversion
    {
        public static void Register<TClass>(IDependencyBuilder builder, TypeId typeId)
        {
            // TClass must carry the attribute, because otherwise GetCustomAttribute returns null
            // and reading ReleaseVersion throws.
            var converterAttribute = typeof(TClass).GetCustomAttribute<ProjectConverterAttribute>();
            builder.RegisterType<TClass, IProjectConverter>(typeId, converterAttribute.ReleaseVersion);
        }
        public static void Register<TClass>(IDependencyBuilder builder, TypeId typeId, Project.ReleaseVersion releaseVersion)
        {
            builder.RegisterType<TClass, IProjectConverter>(typeId, releaseVersion);
        }
    }
}
