/*
 * Adapts an Autofac ContainerBuilder to the IDependencyBuilder interface, so registration code
 * written against that interface fills an Autofac container. Each explicit interface member turns
 * one request into Autofac registrations, most of them keyed. Keys are a TypeId, ProjectStorageId
 * or ProtocolId alone, or a Tuple of several ids and a Type, and each member returns the mapper
 * for chaining. Tuple keys match by structural equality, so resolving code must build them with
 * the same element types in the same order.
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
    public class ContainerBuilderMapper : IDependencyBuilder
    {
        private readonly ContainerBuilder _builder;
        /// <summary>
        /// Filled lazily by the Options getter and kept for the mapper's lifetime.
        /// </summary>
        private DependencyBuilderOptions _options;

        public ContainerBuilderMapper(ContainerBuilder builder) => _builder = builder;

         DependencyBuilderOptions IDependencyBuilder.Options
        {
            get
            {
                // Read once per mapper, from the "Options" entry of the builder's Properties. When
                // that entry is missing or of another type, a default DependencyBuilderOptions is
                // built instead. Later changes to the entry are not seen by this mapper.
                if (_options == null)
                {
                    _builder.Properties.TryGetValue("Options", out var value);
                    _options = value as DependencyBuilderOptions ?? new DependencyBuilderOptions("");
                }

                return _options;
            }
        }

         IDependencyBuilder IDependencyBuilder.RegisterType<TComponent, TService>(bool isExternallyOwned, bool single, bool notAutoResolve)
        {
            var registration = _builder.RegisterType<TComponent>().As<TService>();

            // The flags combine freely. Externally owned means the container never disposes the
            // component, and single means one instance shared across the container.
            if (isExternallyOwned)
                registration.ExternallyOwned();
            if (single)
                registration.SingleInstance();
            // Not resolved in place of an earlier registration of the same service.
            if (notAutoResolve)
                registration.PreserveExistingDefaults();

            return this;
        }

         IDependencyBuilder IDependencyBuilder.RegisterType<TComponent, TService>(TypeId typeId, bool isExternallyOwned, bool single, bool notAutoResolve, bool registerAlsoBaseType)
        {
            // Keyed by typeId only, so a plain Resolve<TService> does not find it.
            var registration = _builder.RegisterType<TComponent>().Keyed<TService>(typeId);

            if (isExternallyOwned)
                registration.ExternallyOwned();
            if (single)
                registration.SingleInstance();
            // Not resolved in place of an earlier registration of the same service.
            if (notAutoResolve)
                registration.PreserveExistingDefaults();
            // Adds a second key under the component's direct base class. Callers asking for that
            // base type with the same typeId then receive TComponent.
            if (registerAlsoBaseType)
                registration.Keyed(typeId, typeof(TComponent).BaseType);

            return this;
        }

         IDependencyBuilder IDependencyBuilder.RegisterType<TComponent, TService>(ProjectStorageId projectStorageId)
        {
            _builder.RegisterType<TComponent>().Keyed<TService>(projectStorageId);
            return this;
        }

         IDependencyBuilder IDependencyBuilder.RegisterType<TComponent, TService>(ProtocolId protocolId)
        {
            // An abstract component (a base com interface) is skipped, since Autofac cannot
            // construct it and refuses to register it.
            if (!typeof(TComponent).IsAbstract)
                _builder.RegisterType<TComponent>().Keyed<TService>(protocolId);
            return this;
        }

         IDependencyBuilder IDependencyBuilder.RegisterType<TComponent, TService>(TypeId typeId, Project.Project.ReleaseVersion releaseVersion)
        {
            // The key is the pair (typeId, releaseVersion), so each release can map to its own
            // implementation for one device type.
            _builder.RegisterType<TComponent>().Keyed<TService>(Tuple.Create(typeId, releaseVersion));
            return this;
        }

         IDependencyBuilder IDependencyBuilder.RegisterDeviceActions(Assembly assembly, TypeId typeId, string namespaceName)
        {
            // Only concrete types in the given namespace pass; a null or empty namespaceName lets
            // every concrete type in the assembly through. AddDeviceAction then registers only
            // those types that carry DeviceActionAttribute.
            foreach (var definedType in assembly.DefinedTypes.Where(x => !x.IsAbstract)
                .Where(x => namespaceName.IsNullOrEmpty() || x.Namespace == namespaceName))
                _builder.AddDeviceAction(typeId, definedType);

            return this;
        }

         IDependencyBuilder IDependencyBuilder.RegisterDeviceInterface<TComponent>(TypeId typeId)
        {
            _builder.RegisterType<TComponent>().Keyed<IComInterface>(typeId);
            return this;
        }

         IDependencyBuilder IDependencyBuilder.RegisterDeviceInterface<TComponent>(DeviceInterfaceId deviceInterfaceId, TypeId typeId)
        {
            // The key order is (typeId, deviceInterfaceId), the reverse of the parameter order,
            // and lookups must build the tuple the same way.
            _builder.RegisterType<TComponent>().Keyed<IComInterface>(Tuple.Create(typeId, deviceInterfaceId));
            return this;
        }

         IDependencyBuilder IDependencyBuilder.RegisterDynamic<TService>(Func<TService> func)
        {
            // The delegate runs on every resolution, and the result is registered under its type
            // TService.
            _builder.Register(_ => func.Invoke());
            return this;
        }

         IDependencyBuilder IDependencyBuilder.RegisterDynamic<TService>(TypeId typeId, Func<TService> func)
        {
            _builder.Register(_ => func.Invoke()).Keyed<TService>(typeId);
            return this;
        }

         IDependencyBuilder IDependencyBuilder.RegisterCommunicationFeature<TComponent, TService>(ProtocolId protocolId, TypeId typeId)
        {
            // The key includes typeof(TService), which keeps several feature services for one
            // protocol and device type apart.
            _builder.RegisterType<TComponent>().Keyed<ICommunicationFeature>(Tuple.Create(protocolId, typeId, typeof(TService)));
            return this;
        }

         IDependencyBuilder IDependencyBuilder.RegisterCommunicationFeature<TComponent, TService>(ProtocolId protocolId, TypeId typeId, DeviceInterfaceId deviceInterfaceId)
        {
            _builder.RegisterType<TComponent>().Keyed<ICommunicationFeature>(Tuple.Create(protocolId, typeId, deviceInterfaceId, typeof(TService)));
            return this;
        }

         IDependencyBuilder IDependencyBuilder.RegisterComputedDataPoints(Assembly assembly, TypeId typeId, string namespaceName)
        {
            // Every type in the namespace is offered, or every type in the assembly when
            // namespaceName is null or empty. Only types with ComputedDataPointAttribute end up
            // registered.
            foreach (var definedType in assembly.DefinedTypes
                .Where(x => namespaceName.IsNullOrEmpty() || x.Namespace == namespaceName))
                _builder.AddComputedDataPoint(typeId, definedType);

            return this;
        }

         IDependencyBuilder IDependencyBuilder.RegisterParameterDependencies(TypeId typeId)
        {
            // Both registrations call GetParameterDependenciesAsync on each resolution. This plain
            // form waits on Result, which blocks the resolving thread until loading ends.
            _builder.Register(_ => typeId.GetParameterDependenciesAsync().Result)
                .Keyed<IParameterDependencies>(typeId)
                .ExternallyOwned();

            _builder.Register(_ => typeId.GetParameterDependenciesAsync())
                .Keyed<Task<IParameterDependencies>>(typeId)
                .ExternallyOwned();

            return this;
        }

         IDependencyBuilder IDependencyBuilder.RegisterProjectItem<TProjectItem>(TypeId typeId)
        {
            // Adds one registration per interface the item implements, inherited ones included,
            // all keyed by typeId. The item can then be resolved by key as any of them.
            foreach (var interfaceType in typeof(TProjectItem).GetTypeInfo().ImplementedInterfaces)
                _builder.RegisterType<TProjectItem>().Keyed(typeId, interfaceType).ExternallyOwned();

            return this;
        }

         IDependencyBuilder IDependencyBuilder.RegisterSingletonType<TComponent, TService>()
        {
            _builder.RegisterType<TComponent>().As<TService>().SingleInstance();
            return this;
        }

         IDependencyBuilder IDependencyBuilder.RegisterStructureFactory<TFactory, TStructure>(ProtocolId protocolId)
        {
            // The key pairs the protocol with the structure type, giving one factory per
            // (protocol, structure) combination.
            _builder.RegisterType<TFactory>().Keyed<IStructureFactory>(Tuple.Create(protocolId, typeof(TStructure)));
            return this;
        }

         IDependencyBuilder IDependencyBuilder.RegisterProjectStorage<TStorageDevice>(ProjectStorageId projectStorageId)
        {
            // Uses the same three storage interfaces as the in-memory defaults, but these are
            // keyed only by projectStorageId and no default registration is added.
            var interfaceTypes = new[]
                {typeof(IProjectItemStorage), typeof(IParameterSetContainerStorage), typeof(IDeviceStorage)};
            foreach (var interfaceType in interfaceTypes)
                _builder.RegisterType<TStorageDevice>().Keyed(projectStorageId, interfaceType);

            return this;
        }
    }
}
