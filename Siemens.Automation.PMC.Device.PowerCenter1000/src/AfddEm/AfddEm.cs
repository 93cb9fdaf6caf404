/*
 * Registers a type id for this device on first use and provides the Configure method that wires
 * the device into a dependency builder. The TypeId getter registers the id together with a
 * reference to Configure. Configure then keys every registration on that id: project item,
 * parameter dependencies, breaker current display, end-device com interfaces and the Modbus TCP
 * communication features. Reading TypeId is enough to trigger registration, so no separate
 * initialization call is needed before Configure runs.
 */
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.AfddEm
{
    public static class AfddEm
    {
        #region TypeId

        public static TypeId TypeId
        {
            // The registration runs once. Later reads return the cached id.
            get
            {
                // TypeId.Empty marks the not-yet-registered state. Any other value means Register
                // has already run.
                if (_typeId == TypeId.Empty)
                {
                    // Configure is referenced by its type and by the method name as a string, so
                    // renaming the Configure method below also requires changing
                    // ConfigureMethodName.
                    var typeIdData = new TypeIdInfoRegistrationData
                    {
                        ConfigureType = typeof(AfddEm),
                        ConfigureMethodName = "Configure",
                        ProductName = culture => "5SV6 AFDD COM",
                        ParameterSetName = "AfddEm",
                        ParameterDependenciesName = "AfddEm_Dependencies.xml"
                    };
                    // The id returned by Register is the one cached and handed out from then on.
                    _typeId = TypeId.Register(36, typeIdData);
                }

                return _typeId;
            }
        }

        private static TypeId _typeId;
        #endregion

        #region public static void Configure(IDependencyBuilder builder)

        /// <summary>
        /// Registers services and instances required for this device.
        /// </summary>
        /// <param name="builder"></param>
        public static void Configure(IDependencyBuilder builder)
        {
            // Reading TypeId here registers the id if nothing has read it yet, so every
            // registration in this method receives the same registered id.
            builder.AddBasicDeviceSupport(TypeId);

            {
                //IProject -> IProjectItem

                builder.RegisterProjectItem<AfddEmDevice>(TypeId);
            }

            builder.RegisterParameterDependencies(TypeId);

            //display
            builder.RegisterType<AfddEmBreakerCurrentDisplay, Breaker.IBreakerCurrentDisplay>(TypeId, false);

            //ComInterface
            builder.RegisterDeviceInterface<EndDevice.EndDeviceComInterface>(TypeId);
            // The same end-device com interface is registered twice: once without an interface id,
            // and once under DeviceInterfaceId.Zigbee.
            builder.RegisterDeviceInterface<EndDevice.EndDeviceComInterface>(Core.Project.DeviceInterfaceId.Zigbee, TypeId);

            {
                //IDevice -> ICommunicationFeature<IModBusTcpProtocol>

                builder.RegisterCommunicationFeature<PowerCenter1000.CommunicationFeatureDataPointsPowerCenter1000, Core.Com.ICommunicationFeatureDataPoints>(Com.Modbus.ModbusTcp.ProtocolId, TypeId);
                builder.RegisterCommunicationFeature<PowerCenter1000.CommunicationFeatureDeviceInformation, Core.Com.ICommunicationFeatureDeviceInformation>(Com.Modbus.ModbusTcp.ProtocolId, TypeId);
                builder.RegisterCommunicationFeature<PowerCenter1000.Messages.CommunicationFeatureMessages, Core.Com.ICommunicationFeatureMessages>(Com.Modbus.ModbusTcp.ProtocolId, TypeId);

                // Unlike the features above, this structure factory is keyed only by the protocol
                // id, not by TypeId.
                builder.RegisterStructureFactory<Com.Modbus.DelayedAcknowledgeCommandStatusStructureFactory, Core.Com.DelayedAcknowledgeCommandStatus>(Com.Modbus.ModbusTcp.ProtocolId);

                // This singleton is registered with neither a protocol id nor a type id.
                builder.RegisterSingletonType<PowerCenter1000.ModbusTcpCommunicationFactoryPowerCenter1000, Com.Modbus.IModbusTcpCommunicationFactory>();

            }
        }

        #endregion
    }
}
