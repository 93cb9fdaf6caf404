/*
 * Declares a fluent registration contract in which every method returns IDependencyBuilder, so
 * calls can be chained on one builder. Overloads key a registration by TypeId, ProtocolId,
 * ProjectStorageId, DeviceInterfaceId or a release version, and Options exposes the builder's
 * settings.
 */
using System.Reflection;

using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core
{
	public interface IDependencyBuilder
	{
		DependencyBuilderOptions Options { get; }

		IDependencyBuilder RegisterType<TComponent, TService>(bool isExternallyOwned = false, bool single = false, bool notAutoResolve = false);

		IDependencyBuilder RegisterType<TComponent, TService>(TypeId typeId, bool isExternallyOwned = false, bool single = false, bool notAutoResolve = false, bool registerAlsoBaseType = false);

		IDependencyBuilder RegisterType<TComponent, TService>(ProjectStorageId projectStorageId);

		IDependencyBuilder RegisterType<TComponent, TService>(ProtocolId protocolId);

		IDependencyBuilder RegisterType<TComponent, TService>(TypeId typeId, Project.Project.ReleaseVersion releaseVersion);

		/// <summary>
		/// namespaceName defaults to the empty string; RegisterComputedDataPoints takes the same
		/// assembly and optional namespace pair.
		/// </summary>
		IDependencyBuilder RegisterDeviceActions(Assembly assembly, TypeId typeId, string namespaceName = "");

		/// <summary>
		/// The where clause rejects at compile time any TComponent that does not implement
		/// IComInterface.
		/// </summary>
		IDependencyBuilder RegisterDeviceInterface<TComponent>(TypeId typeId) where TComponent : IComInterface;

		IDependencyBuilder RegisterDeviceInterface<TComponent>(DeviceInterfaceId deviceInterfaceId, TypeId typeId)
			where TComponent : IComInterface;

		/// <summary>
		/// Takes a factory delegate instead of a component type, so the service comes from calling
		/// func.
		/// </summary>
		IDependencyBuilder RegisterDynamic<TService>(System.Func<TService> func);

		IDependencyBuilder RegisterDynamic<TService>(TypeId typeId, System.Func<TService> func);

		IDependencyBuilder RegisterCommunicationFeature<T, T1>(ProtocolId protocolId, TypeId typeId);

		IDependencyBuilder RegisterCommunicationFeature<T, T1>(ProtocolId protocolId, TypeId typeId, DeviceInterfaceId deviceInterfaceId);

		IDependencyBuilder RegisterComputedDataPoints(Assembly assembly, TypeId typeId, string namespaceName = "");

		IDependencyBuilder RegisterParameterDependencies(TypeId typeId);

		IDependencyBuilder RegisterProjectItem<TProjectItem>(TypeId typeId);

		IDependencyBuilder RegisterProjectStorage<TStorageDevice>(ProjectStorageId projectStorageId);

		/// <summary>
		/// Unlike the RegisterType overloads, this one takes no flags or id.
		/// </summary>
		IDependencyBuilder RegisterSingletonType<TComponent, TService>();

		IDependencyBuilder RegisterStructureFactory<TFactory, TStructure>(ProtocolId protocolId);
	}
}
