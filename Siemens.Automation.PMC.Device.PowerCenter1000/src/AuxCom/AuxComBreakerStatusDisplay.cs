/*
 * Builds the breaker status shown for an AUX COM device from polled data points. RegisterAsync
 * must run first: it loads the parameter set and channels that every other member reads. It then
 * subscribes to those of four named data points the device supports, polling every second and
 * passing each batch to onUpdate. UpdateChangedValuesAsync maps the breaker state value through a
 * drop-down list onto StateOfCircuitBreaker, and records the first active alarm so that
 * GetTripReasonText can turn it into text. AuxComDevice binds the device to this type's parameter
 * set, and the device action queues connect and configuration validation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reactive.Concurrency;
using System.Threading.Tasks;
using NodaTime;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Breaker;
using Siemens.Automation.PMC.Device.EndDevice;
using Siemens.Automation.PMC.Device.PowerCenter1000;

namespace Siemens.Automation.PMC.Device.AuxCom
{
    public class AuxComBreakerStatusDisplay : IBreakerStatusDisplay
    {
        /// <summary>
        /// A single instance is mutated in place by every update and handed out as
        /// DisplayedBreakerState.
        /// </summary>
        private readonly BreakerProfileStatus _displayedBreakerState =
            new BreakerProfileStatus();
        private Core.ParameterSet.ParameterSet _parameterSet;
        private IParameterSetItemInstances _channels;
        /// <summary>
        /// Holds the name of the first active alarm data point from the last update; it is null
        /// before any update and empty when no alarm is active.
        /// </summary>
        private string _nameOfAlarm;

        bool IBreakerStatusDisplay.BreakerIsInFrame => false;

        BreakerProfileStatus IBreakerStatusDisplay.DisplayedBreakerState => _displayedBreakerState;

        string IBreakerStatusDisplay.GetBreakerStateText(CultureInfo culture)
        {
            return _displayedBreakerState.GetStatusText(false, _parameterSet, culture, "TextsStatusDisplay");
        }

        string IBreakerStatusDisplay.GetTripReasonText(CultureInfo culture)
        {
            // IsNullOrEmpty covers both the null state before the first update and the "" reset
            // done on every update.
            if (_nameOfAlarm.IsNullOrEmpty())
                return _parameterSet.DropDownCollectionTree.Get<DropDownList>("TextsStatusDisplay").GetTextByName("NoWarningMessage", culture);

            var item = _channels.Get<IParameterSetItem>(_nameOfAlarm);
            var dropdown = _parameterSet.DropDownCollectionTree.Get<DropDownList>("AlarmStatus_Active");
            // For example, an active ALARM_STATE_TEMP yields that channel's text, a space, then
            // the Active_State text.
            return item.GetText(culture) + " " + dropdown.GetTextByName("Active_State", culture);
        }

        async Task<IDisposable> IBreakerStatusDisplay.RegisterAsync(IDevice device, Action<ChangedValues> onUpdate)
        {
            // The position is fixed to Connected, matching BreakerIsInFrame reporting false.
            _displayedBreakerState.PositionOfCircuitBreaker = PositionOfCircuitBreaker.Connected;
            _parameterSet = await AuxCom.TypeId.GetParameterSetAsync().ConfigureAwait(false);
            _channels = await ((IParameterSetContainer)device).GetChannelsAsync().ConfigureAwait(false);

            // Unsupported channels are filtered out, so the subscription polls only the points the
            // device can deliver.
            var pollables = await GetDataPointsNamesToRegister().Select(x => _channels.Get<IPollable>(x))
                .WhereAsync(async x => await x.IsSupportedAsync().ConfigureAwait(false)).ToArrayAsync().ConfigureAwait(false);

            // The returned subscription is what the caller disposes to stop the one-second
            // updates.
            var subscription = device.Runtime.WhenDataAvailable(pollables, TimeSpan.FromSeconds(1.0d)).Subscribe(onUpdate, ex => { });

            return subscription;
        }

        Task<bool> IBreakerStatusDisplay.UpdateChangedValuesAsync(ChangedValues values)
        {
            // Only sets Warning while no earlier alarm in this call was found active, so the first
            // active alarm in call order wins.
            void GetWarningStatus(string alarmName)
            {
                if (_displayedBreakerState.Warning == false && values.Values.HasValue(alarmName))
                {
                    _displayedBreakerState.Warning = values.Values.GetBoolValue(alarmName);
                    if (_displayedBreakerState.Warning)
                    {
                        _nameOfAlarm = alarmName;
                    }
                }
            }

            // The breaker state changes only when this batch contains the value; otherwise the
            // previous state is kept.
            if (values.Values.HasValue("BREAKER_STATE_AUX_COM"))
            {
                var breakerStatus = values.Values.GetUIntValue("BREAKER_STATE_AUX_COM");
                var dropdown = _parameterSet.DropDownCollectionTree.Get<DropDownList>("BreakerStatusValues");
                var text = dropdown.GetItemByValue(breakerStatus.ToString());
                // Tripped is the default for any value that matches none of the named items below,
                // including a value that is not in the list.
                _displayedBreakerState.StateOfCircuitBreaker = StateOfCircuitBreaker.Tripped;
                if (dropdown.GetItemByName("BreakerStatusValues_TrippingOff") == text || dropdown.GetItemByName("BreakerStatusValues_TrippingOvertime") == text )
                {
                    // Both tripping entries, TrippingOff and TrippingOvertime, count as an
                    // intentional trip.
                    _displayedBreakerState.StateOfCircuitBreaker = StateOfCircuitBreaker.TrippingIntentional;
                }
                else if (dropdown.GetItemByName("BreakerStatusValues_Off") == text)
                {
                    // The Off item maps to CharginDisCharging, and the On item below maps to
                    // ChargingCharged.
                    _displayedBreakerState.StateOfCircuitBreaker = StateOfCircuitBreaker.CharginDisCharging;
                }
                else if (dropdown.GetItemByName("BreakerStatusValues_On") == text)
                {
                    _displayedBreakerState.StateOfCircuitBreaker = StateOfCircuitBreaker.ChargingCharged;
                }
            }

            // The warning is recomputed from this batch alone, so an alarm point missing from the
            // batch counts as inactive.
            _nameOfAlarm = "";
            _displayedBreakerState.Warning = false;
            // statuses of protections
            GetWarningStatus("ALARM_STATE_TEMP");
            GetWarningStatus("ALARM_STATE_MECH_OPERATING_CYCLES");
            GetWarningStatus("ALARM_STATE_OPERATING_HOURS");
            // Every call completes synchronously with true.
            return Task.FromResult(true);
        }

        /// <summary>
        /// These names must match the keys read in UpdateChangedValuesAsync, because the values
        /// arrive keyed by them.
        /// </summary>
        private IEnumerable<string> GetDataPointsNamesToRegister()
        {
            yield return "BREAKER_STATE_AUX_COM";

            yield return "ALARM_STATE_TEMP";
            yield return "ALARM_STATE_OPERATING_HOURS";
            yield return "ALARM_STATE_MECH_OPERATING_CYCLES";
        }


    }

    public class AuxComDevice : EndDeviceDevice
    {
        public AuxComDevice(IRuntime runtime, IDeviceStorage storage, ObjectId objectId,
            IComInterfaceFactory comInterfaceFactory, IDeviceServiceFactory deviceServiceFactory) :
            base(runtime, storage, objectId, comInterfaceFactory, deviceServiceFactory, AuxCom.TypeId.GetParameterSetAsync())
        {

        }

        protected override TypeId GetTypeId()
        {
            return AuxCom.TypeId;
        }
    }

    /// <summary>
    /// Device action for configuring a complete working device of this type.
    /// </summary>
    [DeviceAction("Default")]
    public class AuxComDeviceAction : EndDeviceDeviceAction
    {
        public AuxComDeviceAction(IDeviceActionEnvironment environment)
         : base(environment)
        {
        }

        /// <summary>
        /// The queue runs the connect check first, then the configuration check.
        /// </summary>
        protected override Task DeviceValidationAsync(DeviceActionContext context)
        {
            context.Queue.Insert(ValidateCanConnect, ValidateConfiguration);
            context.Queue.Continue();
            return Task.CompletedTask;
        }
    }
}
