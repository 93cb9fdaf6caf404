/*
 * Registers the SmartFuse device type, shown as "3NA Fuse COM", and wires its services. These are
 * the project item, parameter dependencies, current display, end-device com interfaces for the
 * default and Zigbee interfaces, and the PowerCenter 1000 Modbus TCP features. The type id is
 * registered on first access to TypeId with number 34, and the registration names Configure as the
 * method that receives the builder. SmartFuseBreakerCurrentDisplay tells the shared breaker
 * display which data points to register and which of them are alarms.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Breaker;
using Siemens.Automation.PMC.Device.EndDevice;
using Siemens.Automation.PMC.Device.PowerCenter1000;
using Siemens.Automation.PMC.Device.PowerCenter1000.Messages;

namespace Siemens.Automation.PMC.Device.SmartFuse
{
    public static class SmartFuse
    {
        static TypeId _typeId;
        public static TypeId TypeId
        {
            get
            {
                // Registration runs only while the cached id is still TypeId.Empty, so later reads
                // return the stored id without registering again.
                if (_typeId == TypeId.Empty)
                {
                    var info = new TypeIdInfoRegistrationData
                    {
                        ConfigureType = typeof(global::Siemens.Automation.PMC.Device.SmartFuse.SmartFuse),
                        ConfigureMethodName = "Configure",
                        ProductName = culture => "3NA Fuse COM",
                        ParameterSetName = "SmartFuse",
                        ParameterDependenciesName = "SmartFuse_Dependencies.xml"
                    };
                    _typeId = TypeId.Register(34, info);
                }
                return _typeId;
            }
        }

        public static void Configure(IDependencyBuilder builder)
        {
            // Every registration below is keyed by TypeId, so reading it here registers the type
            // first if that has not happened yet.
            builder.AddBasicDeviceSupport(TypeId);

            builder.RegisterProjectItem<SmartFuseDevice>(TypeId);
            builder.RegisterParameterDependencies(TypeId);
            builder.RegisterType<SmartFuseBreakerCurrentDisplay, IBreakerCurrentDisplay>(TypeId, false);

            builder.RegisterDeviceInterface<EndDeviceComInterface>(TypeId);
            // The same com interface class serves both the default and the Zigbee device
            // interface.
            builder.RegisterDeviceInterface<EndDeviceComInterface>(DeviceInterfaceId.Zigbee, TypeId);

            // The three communication features are registered for the Modbus TCP protocol only.
            builder.RegisterCommunicationFeature<CommunicationFeatureDataPointsPowerCenter1000, ICommunicationFeatureDataPoints>(ModbusTcp.ProtocolId, TypeId);
            builder.RegisterCommunicationFeature<PowerCenter1000.CommunicationFeatureDeviceInformation, ICommunicationFeatureDeviceInformation>(ModbusTcp.ProtocolId, TypeId);
            builder.RegisterCommunicationFeature<CommunicationFeatureMessages, ICommunicationFeatureMessages>(ModbusTcp.ProtocolId, TypeId);

            // These two registrations take no TypeId, unlike the ones above.
            builder.RegisterStructureFactory<DelayedAcknowledgeCommandStatusStructureFactory, DelayedAcknowledgeCommandStatus>(ModbusTcp.ProtocolId);
            builder.RegisterSingletonType<ModbusTcpCommunicationFactoryPowerCenter1000, IModbusTcpCommunicationFactory>();
        }
    }

    internal class SmartFuseBreakerCurrentDisplay : EndDeviceBreakerCurrentDisplay
    {
        /// <summary>
        /// The rated current comes from the fuse identification data point, and the phase-1 current
        /// from I_L1.
        /// </summary>
        protected override string InName => "IDENT_FUSE_I_RATED_CURRENT";
        protected override string L1Name => "I_L1";

        protected override IEnumerable<string> GetAlarmDataPointsNames()
        {
            // Skip(1) drops I_L1, the first name yielded, which leaves the seven ALARM_STATE names
            // as alarm data points.
            return GetDataPointsNamesToRegister().Skip(1);
        }

        protected override IEnumerable<string> GetDataPointsNamesToRegister()
        {
            yield return "I_L1";
            yield return "ALARM_STATE_OVERCURRENT_ALARM2";
            yield return "ALARM_STATE_OVERCURRENT_ALARM1";
            yield return "ALARM_STATE_UNDERCURRENT_ALARM2";
            yield return "ALARM_STATE_UNDERCURRENT_ALARM1";
            yield return "ALARM_STATE_TEMP";
            yield return "ALARM_STATE_OPERATING_HOURS_LOADED";
            yield return "ALARM_STATE_OPERATING_HOURS";
        }

        protected override bool UpdateDisplayText(ChangedValues values, out bool valueReceived)
        {
            // Returns false with valueReceived false for any input, so changed values never update
            // the display text here.
            valueReceived = false;
            return false;
        }
    }
}
