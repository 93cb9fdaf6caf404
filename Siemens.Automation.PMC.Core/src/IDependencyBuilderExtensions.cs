using Siemens.Automation.PMC.Core.Com;
using System.Reflection;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core
{
    /// <summary>
    /// Extension to <see cref="IDependencyBuilder"/>.
    /// </summary>
    public static class IDependencyBuilderExtensions
    {
        /// <summary>
        /// Registers different services in one step.
        /// This includes:
        /// <list type="">
        /// <item>Registers the parameter dependencies (<see cref="DependencyBuilderExtensions.RegisterParameterDependencies"/>).</item>
        /// <item>Register the device actions (<see cref="DependencyBuilderExtensions.RegisterDeviceActions(IDependencyBuilder,Assembly,TypeId,string)"/>).</item>
        /// <item>Register the computed data points (<see cref="DependencyBuilderExtensions.RegisterComputedDataPoints"/>).</item>
        /// </list>
        /// </summary>
        /// <param name="builder"></param>
        /// <param name="typeId"></param>
        /// <returns></returns>
        public static IDependencyBuilder AddBasicDeviceSupport(this IDependencyBuilder builder, TypeId typeId)
        {
            // Taken here so the scan covers the caller's assembly; inside the helpers it would
            // name this library.
            var assembly = Assembly.GetCallingAssembly();
            builder.RegisterParameterDependencies(typeId);
            // An empty namespace filter is passed for the overload without one.
            builder.RegisterDeviceActions(assembly, typeId, "");
            builder.RegisterComputedDataPoints(assembly, typeId, "");
            return builder;
        }

        /// <summary>
        /// Registers different services in one step.
        /// This includes:
        /// <list type="">
        /// <item>Registers the parameter dependencies (<see cref="DependencyBuilderExtensions.RegisterParameterDependencies"/>).</item>
        /// <item>Register the device actions (<see cref="DependencyBuilderExtensions.RegisterDeviceActions(IDependencyBuilder,Assembly,TypeId,string)"/>).</item>
        /// <item>Register the computed data points (<see cref="DependencyBuilderExtensions.RegisterComputedDataPoints"/>).</item>
        /// </list>
        /// </summary>
        /// <param name="builder"></param>
        /// <param name="typeId"></param>
        /// <param name="namespaceName">Optional namespace path filter</param>
        /// <returns></returns>
        public static IDependencyBuilder AddBasicDeviceSupport(this IDependencyBuilder builder, TypeId typeId, string namespaceName)
        {
            // Must stay in this public method for the same calling-assembly reason.
            var assembly = Assembly.GetCallingAssembly();
            builder.RegisterParameterDependencies(typeId);
            builder.RegisterDeviceActions(assembly, typeId, namespaceName);
            builder.RegisterComputedDataPoints(assembly, typeId, namespaceName);
            return builder;
        }


        /// <summary>
        /// Utility method to register new device support (i.e. specific classes for devices).
        /// </summary>
        /// <param name="builder"></param>
        /// <param name="typeIds"></param>
        /// <returns></returns>
        public static IDependencyBuilder AddDeviceSupport(this IDependencyBuilder builder, params TypeId[] typeIds)
        {
            foreach (var typeId in typeIds)
            {
                // Each type id runs its own configuration against the builder, in the order given.
                typeId.InvokeConfigureMethod(builder);
            }

            return builder;
        }

        /// <summary>
        /// Utility method to register new project storage support (i.e. specific classes for project storages).
        /// </summary>
        /// <param name="builder"></param>
        /// <param name="projectStorageIds"></param>
        /// <returns></returns>
        public static IDependencyBuilder AddProjectStorageSupport(this IDependencyBuilder builder, params ProjectStorageId[] projectStorageIds)
        {
            foreach (var projectStorageId in projectStorageIds)
            {
                // Ids without Info are skipped instead of failing.
                projectStorageId.Info?.InvokeConfigureMethod(builder);
            }

            return builder;
        }

        /// <summary>
        /// Utility method to register new protocol support (i.e. specific classes for communication protocols).
        /// </summary>
        /// <param name="builder"></param>
        /// <param name="protocolIds"></param>
        /// <returns></returns>
        public static IDependencyBuilder AddProtocolSupport(this IDependencyBuilder builder, params ProtocolId[] protocolIds)
        {
            foreach (var protocolId in protocolIds)
            {
                // Ids without Info are skipped instead of failing.
                protocolId.Info?.InvokeConfigureMethod(builder);
            }

            return builder;
        }
    }
}
