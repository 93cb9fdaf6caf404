/*
 * Registers the end-device type and builds the current and alarm view of a breaker-like end
 * device. The static class registers the type id on first use. Its Configure method wires up the
 * device item, a measured-value log structure for Modbus TCP and the end-device com interface. The
 * abstract display class is registered against a device once and then receives batches of changed
 * values. From these it keeps the threshold read from the properties, the L1 current and a display
 * text. Subclasses name which points to poll, which are alarms and which properties hold the rated
 * and L1 values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Com.Bluetooth;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Breaker;

namespace Siemens.Automation.PMC.Device.EndDevice
{
    public static class EndDevice
    {
        /// <summary>
        /// Stays TypeId.Empty until the getter first runs, then caches the registration result for
        /// every later read.
        /// </summary>
        private static TypeId _typeId;
        public static TypeId TypeId
        {
            get
            {
                if (_typeId == TypeId.Empty)
                {
                    TypeIdInfoRegistrationData registrationData = new TypeIdInfoRegistrationData
                    {
                        ConfigureType = typeof(EndDevice),
                        ConfigureMethodName = $"{nameof(Configure)}",
                        ProductName = (culture) => nameof(EndDevice),
                        ParameterSetName = nameof(EndDevice)
                    };
                    // Ties the fixed number 37 to the Configure method and to the names used for
                    // product and parameter set; the product-name delegate ignores the culture it
                    // is given.
                    _typeId = TypeId.Register(37, registrationData);
                }
                return _typeId;
            }
        }

        /// <summary>
        /// Found through the method name given at registration. Registers the device item and
        /// registers the end-device com interface both for the type and for the Zigbee interface
        /// id. The log entry factory is registered for the Modbus TCP protocol.
        /// </summary>
        public static void Configure(IDependencyBuilder builder)
        {
            builder.AddBasicDeviceSupport(TypeId);
            builder.RegisterProjectItem<EndDeviceDevice>(TypeId);
            builder.RegisterStructureFactory<MeasuredValueLogEntryFactory, MeasuredValueLogEntry>(ModbusTcp.ProtocolId);
            builder.RegisterDeviceInterface<EndDeviceComInterface>(TypeId);
            builder.RegisterDeviceInterface<EndDeviceComInterface>(DeviceInterfaceId.Zigbee, TypeId);
        }
    }

    /// <summary>
    /// RegisterAsync must run before UpdateChangedValues, because it fills the channels, culture
    /// and threshold that the update methods read.
    /// </summary>
    public abstract class EndDeviceBreakerCurrentDisplay : IBreakerCurrentDisplay
    {
        private string _currentThreshold;
        private string _actualCurrent;
        /// <summary>
        /// Holds (threshold, L1 current) and stays (0, 0) until the first batch containing L1.
        /// </summary>
        private (float IpuDisplay, float InDisplay) _current;
        private IParameterSetItemInstances _channels;
        private int _threshold;
        protected CultureInfo CultureInfo;
        protected string DisplayText;

        protected abstract string InName { get; }
        protected abstract string L1Name { get; }

        /// <summary>
        /// Reads the properties before the channels so the threshold string is ready first. Only
        /// the data points that report themselves supported are polled; the others are dropped. The
        /// returned handle ends the subscription, and errors from the stream go to an empty
        /// handler.
        /// </summary>
        async Task<IDisposable> IBreakerCurrentDisplay.RegisterAsync(Action<ChangedValues> updateCurrentDisplay, IDevice device, CultureInfo cultureInfo)
        {
            CultureInfo = cultureInfo;
            IParameterSetItemInstances properties = await device.GetPropertiesAsync().ConfigureAwait(false);
            _currentThreshold = GetCurrentThreshold(properties);
            IParameterSetItemInstances channels = await device.GetChannelsAsync().ConfigureAwait(false);
            _channels = channels;
            var runtimeAttributes = await GetDataPointsNamesToRegister()
                .Select(x => _channels.Get<IPollable>(x))
                .WhereAsync(async x => await x.IsSupportedAsync().ConfigureAwait(false))
                .ToArrayAsync()
                .ConfigureAwait(false);

            return device.Runtime.WhenDataAvailable(runtimeAttributes, TimeSpan.FromSeconds(1))
                .Subscribe(updateCurrentDisplay, _ => { /* ignore exceptions */ });
        }

        /// <summary>
        /// Each batch passes through all three updates, and each changes its own field only when
        /// the batch holds the values it looks for.
        /// </summary>
        void IBreakerCurrentDisplay.UpdateChangedValues(ChangedValues values)
        {
            UpdateActualCurrent(values);
            UpdateDisplayText(values);
            UpdateCurrentValues(values);
        }

        string IBreakerCurrentDisplay.CurrentThreshold => _currentThreshold;

        protected abstract IEnumerable<string> GetDataPointsNamesToRegister();

        string IBreakerCurrentDisplay.ActualCurrent => _actualCurrent;

        string IBreakerCurrentDisplay.DisplayText => DisplayText;

        string IBreakerCurrentDisplay.PhaseOfMaximalCurrent => "";

        (float IpuDisplay, float InDisplay) IBreakerCurrentDisplay.Current => _current;

        protected abstract IEnumerable<string> GetAlarmDataPointsNames();
        protected abstract bool UpdateDisplayText(ChangedValues values, out bool valueReceived);

        /// <summary>
        /// Returns true with "&lt;channel text&gt; &lt;value&gt;" only when the point is present
        /// and reads as true. valueReceived still reports a present but inactive point: a present
        /// false alarm yields false, "" and valueReceived true.
        /// </summary>
        protected bool GetDisplayText(string name, ChangedValues values, out string s, out bool valueReceived)
        {
            valueReceived = false;
            if (values.Values.HasValue(name))
            {
                valueReceived = true;
                if (values.Values.GetBoolValue(name))
                {
                    var channel = _channels.Get<IParameterSetItem>(name);
                    var value = values.Values.GetValue(name, CultureInfo.CurrentCulture);
                    s = channel.GetText(CultureInfo) + " " + value.ToDisplayString();
                    return true;
                }
            }
            s = "";
            return false;
        }

        /// <summary>
        /// The subclass's own text wins. Otherwise the first active alarm, in
        /// GetAlarmDataPointsNames order, sets the text. If some checked point arrived but none was
        /// active, the text is cleared. If none arrived, the previous text stays, so a batch
        /// without these points does not blank the display.
        /// </summary>
        private void UpdateDisplayText(ChangedValues values)
        {
            if (UpdateDisplayText(values, out var newValuesReceived))
                return;

            foreach (var alarmDataPointsName in GetAlarmDataPointsNames())
            {
                if (GetDisplayText(alarmDataPointsName, values, out string displayText, out bool gotValue))
                {
                    DisplayText = displayText;
                    return;
                }
                newValuesReceived |= gotValue;
            }
            if (newValuesReceived)
            {
                DisplayText = "";
            }
        }

        /// <summary>
        /// Keeps the last formatted L1 reading when a batch lacks L1, so the string is null until
        /// the first L1 value arrives.
        /// </summary>
        private void UpdateActualCurrent(ChangedValues values)
        {
            if (values.Values.HasValue(L1Name))
            {
                _actualCurrent = values.Values.GetLocalValue(L1Name).ToDisplayString();
            }
        }

        private void UpdateCurrentValues(ChangedValues values)
        {
            if (values.Values.HasValue(L1Name))
            {
                // The tuple is filled as (threshold, current), as the other breaker displays do.
                _current = (_threshold, values.Values.GetFloatValue(L1Name));
            }
        }

        /// <summary>
        /// Sets _threshold as a side effect for UpdateCurrentValues; a stored value of 16 gives "16
        /// A".
        /// </summary>
        private string GetCurrentThreshold(IParameterSetItemInstances properties)
        {
            _threshold = properties.Get<IStorageItem>(InName).Value.ToInt();
            return $"{_threshold} A";
        }
    }
}
