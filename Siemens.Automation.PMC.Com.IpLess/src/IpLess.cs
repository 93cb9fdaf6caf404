/*
 * Registers the IpLess project storage and protocol identifiers and supplies the methods that bind
 * their implementations into a dependency builder. Each identifier is registered on the first read
 * of its property and then cached in a static field. The registration data names this class and a
 * configure method: ConfigureProjectStorage for storage and ConfigureProtocol for the protocol.
 */
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Com.IpLess
{
    public static class IpLess
    {
        private static ProjectStorageId _projectStorageId;
        private static ProtocolId _protocolId;

        public static ProjectStorageId ProjectStorageId
        {
            get
            {
                // An Empty value marks the identifier as not yet registered; later reads return
                // the cached value without registering again.
                if (_projectStorageId == ProjectStorageId.Empty)
                {
                    var projectStorageIdInfo = new ProjectStorageIdInfoRegistrationData
                    {
                        ConfigureType = typeof(IpLess),
                        ConfigureMethodName = nameof(ConfigureProjectStorage),
                    };
                    _projectStorageId = ProjectStorageId.Register(11, projectStorageIdInfo);
                }

                return _projectStorageId;
            }
        }

        public static ProtocolId ProtocolId
        {
            get
            {
                if (_protocolId == ProtocolId.Empty)
                {
                    var protocolIdInfo = new ProtocolIdInfoRegistrationData
                    {
                        ConfigureType = typeof(IpLess),
                        ConfigureMethodName = nameof(ConfigureProtocol),
                        Name = nameof(IpLess),
                    };
                    _protocolId = ProtocolId.Register(11, protocolIdInfo);
                }

                return _protocolId;
            }
        }

        public static void ConfigureProjectStorage(IDependencyBuilder builder)
        {
            // Binds IpLessDeviceStorage as the IProjectItemStorage for this identifier. Reading
            // ProjectStorageId here registers the identifier first if that has not happened yet.
            builder.RegisterType<IpLessDeviceStorage, IProjectItemStorage>(ProjectStorageId);
        }

        public static void ConfigureProtocol(IDependencyBuilder builder)
        {
            builder.RegisterType<UdpClientImpl, IUdpClient>(true);
            builder.RegisterType<UdpListenerSocket, IUdpListener>(true);
            builder.RegisterType<IpLessClient, IIpLessClient>(true);
            builder.RegisterType<IpLessService, IIpLessService>(true);
        }
    }
}
