/*
 * Autofac registration helpers that chain on a ContainerBuilder and return it. AddCoreSupport
 * registers the default core services: system clock and time zone, in-memory storage and project
 * service, project items, parameter dependencies, networking, task queue and the factories. The
 * device action and computed data point helpers read a type's attributes and add one keyed
 * registration per attribute. The device, storage and protocol helpers wrap the builder in a new
 * ContainerBuilderMapper and hand it to the shared IDependencyBuilderExtensions code. Autofac lets
 * a later registration of a service replace the default, so calls made after AddCoreSupport can
 * override its entries.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Autofac;
using NodaTime;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Dependencies.Autofac;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.Dependencies.Autofac
{
    public static class ContainerBuilderExtensions
    {
        /// <summary>
        /// Runs the callback against the builder so a group of registrations can sit inside a
        /// fluent chain, then returns the same builder.
        /// </summary>
        public static ContainerBuilder Add(this ContainerBuilder builder, Action<ContainerBuilder> add)
        {
            add(builder);
            return builder;
        }

        public static ContainerBuilder AddCoreSupport(this ContainerBuilder builder)
        {
            // This is an open generic registration. Any IKeyed<K,V> is built as KeyedToIndex<K,V>,
            // and Autofac supplies it with an IIndex over the keyed registrations of V.
            builder.RegisterGeneric(typeof(KeyedToIndex<,>)).As(typeof(IKeyed<,>));
            builder.RegisterInstance(SystemClock.Instance).As<IClock>();
            builder.RegisterInstance(SystemTimeZone.Instance).As<ISystemTimeZone>();
            builder.RegisterInstance(new FeatureToggle()).AsSelf().SingleInstance();

            // No lifetime is set, so each resolution calls ObjectId.Create again and yields a new
            // id.
            builder.Register(_ => ObjectId.Create());
            builder.RegisterType<IgnoreFeedback>().As<IFeedback>();
            builder.RegisterType<VersionInfo>().As<IVersionInfo>();
            builder.RegisterType<SystemDiagnosticsProcess>().As<IProcess>();
            builder.RegisterType<SystemEnvironment>().As<IEnvironment>();
            builder.RegisterType<SystemIOFile>().As<IFile>();
            builder.RegisterType<DefaultTransactionalSaveBackupLocation>().As<ITransactionalSaveBackupLocation>();
            builder.RegisterType<StorageFactory>().As<IStorageFactory>();
            builder.RegisterType<InMemoryStorage>().As<IStorage>();
            builder.RegisterType<ProjectItemStorageFactory>().As<IProjectItemStorageFactory>();
            // Each storage interface gets two registrations of InMemoryDeviceStorage. One is the
            // default for plain resolution and the other is keyed by ProjectStorageId.Empty, so
            // keyed lookups with the empty storage id also succeed. With no lifetime set, each
            // resolution builds its own instance.
            var interfaceTypes = new[]
                {typeof(IProjectItemStorage), typeof(IParameterSetContainerStorage), typeof(IDeviceStorage)};
            foreach (var interfaceType in interfaceTypes)
            {
                builder.RegisterType<InMemoryDeviceStorage>().As(interfaceType);
                builder.RegisterType<InMemoryDeviceStorage>().Keyed(ProjectStorageId.Empty, interfaceType);
            }

            builder.RegisterType<InMemoryProjectService>().As<IProjectService>();
            // ExternallyOwned means the container does not dispose these objects when its scope
            // ends, so whoever resolves them must do so.
            builder.RegisterType<Project.Project>().As<IProject>().ExternallyOwned();
            builder.RegisterType<ProjectItems>().As<IProjectItems>().ExternallyOwned();
            builder.RegisterType<ProjectItemFactory>().As<IProjectItemFactory>();
            // MasterData is reachable only by key TypeId.Project as IProjectItem, not as a default
            // service.
            builder.RegisterType<Project.MasterData.MasterData>().Keyed<IProjectItem>(TypeId.Project).ExternallyOwned();
            builder.RegisterType<ChangeHandler>().As<IChangeHandler>();
            builder.RegisterType<NotificationHandler>().As<INotificationHandler>().ExternallyOwned();

            builder.RegisterType<ParameterDependenciesFactory>().As<IParameterDependenciesFactory>();
            // The project dependencies come in two forms: this task form for awaiting callers, and
            // the form below that waits on Result. Each resolution calls
            // GetParameterDependenciesAsync anew.
            builder.Register(_ => TypeId.Project.GetParameterDependenciesAsync())
                .Keyed<Task<IParameterDependencies>>(TypeId.Project)
                .ExternallyOwned();
            builder.Register(_ => TypeId.Project.GetParameterDependenciesAsync().Result)
                .Keyed<IParameterDependencies>(TypeId.Project)
                .ExternallyOwned();

            // UniformNames.Load runs once, on first resolution, and the loaded object is shared
            // afterwards.
            builder.Register(c => UniformNames.Load()).As<UniformNames>().SingleInstance();
            builder.RegisterType<DeviceServiceFactory>().As<IDeviceServiceFactory>().ExternallyOwned();
            builder.RegisterType<DnsResolver>().As<IDnsResolver>().SingleInstance();
            builder.RegisterType<NetworkInterfaces>().As<INetworkInterfaces>().SingleInstance();
            builder.RegisterType<TcpClientImpl>().As<ICommunicationClient>().ExternallyOwned();

            builder.RegisterType<Runtime>().As<IRuntime>().ExternallyOwned();
            builder.RegisterType<TaskQueueTask>().As<ITaskQueue>().ExternallyOwned();
            builder.RegisterType<DefaultTaskQueueConfiguration>().As<ITaskQueueConfiguration>();

            builder.RegisterType<ComInterfaceFactory>().As<IComInterfaceFactory>();

            builder.RegisterType<CommunicationFeatureFactory>().As<ICommunicationFeatureFactory>();

            builder.RegisterType<DeviceActionFactory>().As<IDeviceActionFactory>();
            builder.RegisterType<DeviceActionEnvironment>().As<IDeviceActionEnvironment>();
            builder.RegisterType<ComputedDataPointActionFactory>().As<IComputedDataPointActionFactory>();

            return builder;
        }

        public static ContainerBuilder AddDeviceAction(this ContainerBuilder builder, TypeId typeId, Type type)
        {
            // Converts the Type to TypeInfo and defers to the attribute-reading overload.
            return builder.AddDeviceAction(typeId, type.GetTypeInfo());
        }

        public static ContainerBuilder AddDeviceAction(this ContainerBuilder builder, TypeId typeId,
            TypeInfo definedType)
        {
            // Adds one keyed IDeviceActionInit registration per DeviceActionAttribute, keyed by
            // (typeId, CommandName). For example, a class marked for commands "Start" and "Stop"
            // resolves under both tuples. A class without the attribute is not registered.
            foreach (var commandAttribute in definedType.GetCustomAttributes().OfType<DeviceActionAttribute>())
                builder
                    .RegisterType(definedType.AsType())
                    .Keyed<IDeviceActionInit>(Tuple.Create(typeId, commandAttribute.CommandName))
                    .ExternallyOwned();
            return builder;
        }

        public static ContainerBuilder AddComputedDataPoint(this ContainerBuilder builder, TypeId typeId,
            TypeInfo definedType)
        {
            // Follows the same pattern with ComputedDataPointAttribute, keyed by (typeId,
            // DataPointName). Unlike device actions, no ownership option is set here.
            foreach (var item in definedType.GetCustomAttributes().OfType<ComputedDataPointAttribute>())
                builder.RegisterType(definedType.AsType()).Keyed<IComputedDataPointAction>(Tuple.Create(typeId, item.DataPointName));
            return builder;
        }

        public static ContainerBuilder AddDeviceSupport(this ContainerBuilder builder, params TypeId[] typeId)
        {
            // Creates a fresh mapper per call. It reads DependencyBuilderOptions from the
            // builder's "Options" property, so options must be stored there before this call to
            // take effect.
            IDependencyBuilderExtensions.AddDeviceSupport(new ContainerBuilderMapper(builder), typeId);
            return builder;
        }

        public static ContainerBuilder AddProjectStorageSupport(this ContainerBuilder builder, params ProjectStorageId[] projectStorageIds)
        {
            IDependencyBuilderExtensions.AddProjectStorageSupport(new ContainerBuilderMapper(builder), projectStorageIds);
            return builder;
        }

        public static ContainerBuilder AddProtocolSupport(this ContainerBuilder builder, params ProtocolId[] protocolIds)
        {
            IDependencyBuilderExtensions.AddProtocolSupport(new ContainerBuilderMapper(builder), protocolIds);
            return builder;
        }
    }
}
