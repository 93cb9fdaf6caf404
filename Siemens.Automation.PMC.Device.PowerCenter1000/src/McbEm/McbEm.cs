/*
 * Registers the 5SL MCB COM device type with the dependency builder and supplies its current
 * display. The TypeId getter registers id 35 on first read. The registration data gives
 * "Configure" by name as the configure method. Configure then wires the project item, parameter
 * dependencies, display, com interfaces and Modbus TCP features against that id. The display
 * registers a fixed list of data points and treats all of them except the first two as alarms. A
 * true trip state becomes the display text.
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

namespace Siemens.Automation.PMC.Device.McbEm
{
    public static class McbEm
    {
        /// <summary>
        /// Holds the registered id once the getter has run, and is reused after that.
        /// </summary>
        static TypeId _typeId;
        public static TypeId TypeId
        {
            get
            {
                // Registration runs only while the cached id still equals TypeId.Empty, so later
                // reads return the stored value without registering again.
                if (_typeId == TypeId.Empty)
                {
                    var info = new TypeIdInfoRegistrationData
                    {
                        ConfigureType = typeof(global::Siemens.Automation.PMC.Device.McbEm.McbEm),
                        ConfigureMethodName = "Configure",
                        ProductName = culture => "5SL MCB COM",
                        ParameterSetName = "McbEm",
                        ParameterDependenciesName = "McbEm_Dependencies.xml"
                    };
                    // 35 must stay unique among registered type ids; SmartFuse uses 34.
                    _typeId = TypeId.Register(35, info);
                }
                return _typeId;
            }
        }

        /// <summary>
        /// Each keyed registration reads TypeId, so calling this first also triggers the type
        /// registration.
        /// </summary>
        public static void Configure(IDependencyBuilder builder)
        {
            builder.AddBasicDeviceSupport(TypeId);

            builder.RegisterProjectItem<McbEmDevice>(TypeId);
            builder.RegisterParameterDependencies(TypeId);
            builder.RegisterType<McbEmBreakerCurrentDisplay, IBreakerCurrentDisplay> (TypeId, false);
            builder.RegisterDeviceInterface<EndDeviceComInterface>(TypeId);
            // The same com interface class serves both the default interface id and the Zigbee
            // interface id.
            builder.RegisterDeviceInterface<EndDeviceComInterface>(DeviceInterfaceId.Zigbee, TypeId);

            // Both Modbus TCP features reuse the PowerCenter1000 classes; unlike the fuse, no
            // messages feature is registered here.
            builder.RegisterCommunicationFeature<CommunicationFeatureDataPointsPowerCenter1000, ICommunicationFeatureDataPoints>(ModbusTcp.ProtocolId, TypeId);
            builder.RegisterCommunicationFeature<PowerCenter1000.CommunicationFeatureDeviceInformation, ICommunicationFeatureDeviceInformation>(ModbusTcp.ProtocolId, TypeId);

            // Also registered by SmartFuse; both devices share these Modbus registrations.
            builder.RegisterStructureFactory<DelayedAcknowledgeCommandStatusStructureFactory, DelayedAcknowledgeCommandStatus>(ModbusTcp.ProtocolId);
            // This registration is not keyed by TypeId.
            builder.RegisterSingletonType<ModbusTcpCommunicationFactoryPowerCenter1000, IModbusTcpCommunicationFactory>();
        }
    }

    /// <summary>
    /// Current display for the miniature circuit breaker; the trip state also feeds the display
    /// text.
    /// </summary>
    internal class McbEmBreakerCurrentDisplay : EndDeviceBreakerCurrentDisplay
    {
        /// <summary>
        /// The fuse uses its rated current point here, while the breaker uses "In".
        /// </summary>
        protected override string InName => "In";
        protected override string L1Name => "I_L1";

        protected override IEnumerable<string> GetAlarmDataPointsNames()
        {
            // Skips "I_L1" and "ALARM_STATE_TRIP_STATE", which must stay the first two names; the
            // trip state is shown as text instead of as an alarm.
            return GetDataPointsNamesToRegister().Skip(2);
        }

        /// <summary>
        /// The order is significant: the alarm list skips the first two of these twelve names,
        /// leaving ten alarms that start at ALARM_STATE_OVERCURRENT_ALARM2.
        /// </summary>
        protected override IEnumerable<string> GetDataPointsNamesToRegister()
        {
            yield return "I_L1";
            yield return "ALARM_STATE_TRIP_STATE";
            yield return "ALARM_STATE_OVERCURRENT_ALARM2";
            yield return "ALARM_STATE_OVERCURRENT_ALARM1";
            yield return "ALARM_STATE_UNDERCURRENT_ALARM2";
            yield return "ALARM_STATE_UNDERCURRENT_ALARM1";
            yield return "ALARM_STATE_TEMP";
            yield return "ALARM_STATE_SHORT_CIRCUIT_TRIP_CYCLES";
            yield return "ALARM_STATE_CNT_TRIP_CYCLES";
            yield return "ALARM_STATE_MECH_OPERATING_CYCLES";
            yield return "ALARM_STATE_OPERATING_HOURS";
            yield return "ALARM_STATE_OPERATING_HOURS_LOADED";
        }

        protected override bool UpdateDisplayText(ChangedValues values, out bool valueReceived)
        {
            // If no trip state arrived, both results stay false and DisplayText keeps its previous
            // value.
            valueReceived = false;

            // A received trip state counts as a value even when false, but only a true trip sets
            // the text and returns true.
            if (values.Values.HasValue("ALARM_STATE_TRIP_STATE"))
            {
                valueReceived = true;
                if (values.Values.GetBoolValue("ALARM_STATE_TRIP_STATE"))
                {
                    // The value is read again with the display's CultureInfo, so the text is
                    // culture-formatted rather than a raw bool.
                    var value = values.Values.GetValue("ALARM_STATE_TRIP_STATE", CultureInfo);
                    DisplayText = value.ToDisplayString();
                    return true;
                }
            }
            return false;
        }
    }
}
