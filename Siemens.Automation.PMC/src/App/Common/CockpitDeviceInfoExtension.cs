/*
 * Builds ordered streams of (label, value) text pairs that describe a device, choosing the
 * parameters to poll by device kind: 3WL devices, other devices, and TD400. Each method looks up
 * pollable parameters by compare id and turns every data update into pairs through Transform. It
 * then joins the streams with Observable.Concat so the pairs come out in a fixed order. The
 * caller-supplied values4O stream is spliced in only when the device's com interface is not
 * Bluetooth.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using NodaTime;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Breaker;
using Siemens.Automation.PMC.Device.TD400;

namespace Siemens.Automation.PMC.App.Common
{
    public class CockpitDeviceInfoExtension
    {
        public async Task<IObservable<(string, string)>> Get3WLDeviceValues(IDevice device,
            IParameterSetItemInstances properties, IObservable<(string, string)> values4O)
        {
            var pollable = properties.GetByCompareId<IPollable>("EnvCatalogTripUnit");
            IObservable<(string, string)> values1O = device.Runtime.WhenDataAvailable(pollable).SelectMany(Transform);
            var pollable1 = properties.GetByCompareId<IPollable>("EnvHardSoftTripUnit");
            IObservable<(string, string)> values2O = device.Runtime.WhenDataAvailable(pollable1)
                .SelectMany(Transform);
            var pollable2 = properties.GetByCompareId<IPollable>("VersionFirmwareBinary");
            IObservable<(string, string)> values3O =
                device.Runtime.WhenDataAvailable(pollable2).SelectMany(Transform);

            var pollable3 = properties.GetByCompareId<IPollable>("PlantIdentifier");
            IObservable<(string, string)> values5O =
                device.Runtime.WhenDataAvailable(pollable3).SelectMany(Transform);

            IObservable<(string, string)> observable;
            if (await device.GetComInterfaceAsync() is BluetoothComInterface)
            {
                // Concat subscribes to each source only after the one before it completes.
                // ElementAt(0) cuts the plant, catalog and trip-unit streams to their first pair
                // so the next source can start, while the firmware stream is left open as the
                // last.
                observable = Observable.Concat(values5O.ElementAt(0), values1O.ElementAt(0), values2O.ElementAt(0), values3O);
            }
            else
            {
                // For non-Bluetooth connections, values4O sits right after the plant identifier,
                // and every later source starts only once values4O completes.
                observable = Observable.Concat(values5O.ElementAt(0), values4O, values1O.ElementAt(0), values2O.ElementAt(0), values3O);
            }

            return observable;
        }

        public async Task<IObservable<(string, string)>> GetNon3WLDeviceValues(IDevice device,
            IParameterSetItemInstances properties, IObservable<(string, string)> values4O)
        {
            // Order number and firmware revision are polled together, so one update can yield a
            // pair for each.
            var pollables =
                properties.GetByCompareId<IPollable>(new[] { "OrderNumber", "FirmwareRevision" });
            IObservable<(string, string)> values1O =
                device.Runtime.WhenDataAvailable(pollables).SelectMany(Transform);
            var pollables1 =
                properties.GetByCompareId<IPollable>(new[] { "PlantIdentifier", "LocationIdentifier" });
            IObservable<(string, string)> values2O =
                device.Runtime.WhenDataAvailable(pollables1).SelectMany(Transform);
            var pollable = properties.GetByCompareId<IPollable>("SerialNumber");
            IObservable<(string, string)> values3O =
                device.Runtime.WhenDataAvailable(pollable).SelectMany(Transform);

            IObservable<(string, string)> observable;
            if (await device.GetComInterfaceAsync() is BluetoothComInterface)
            {
                // Unlike the 3WL path, these streams are not cut to one element, so a later source
                // emits only after the one before it completes.
                observable = Observable.Concat(values2O, values1O, values3O);
            }
            else
            {
                observable = Observable.Concat(values2O, values4O, values1O, values3O);
            }

            return observable;
        }

        public IObservable<(string, string)> GetTD400DeviceValues(IDevice device,
            IParameterSetItemInstances properties, out IList<string> td400channels)
        {
            var pollable = properties.GetByCompareId<IPollable>("OrderNumber");
            IObservable<(string, string)> values1O = device.Runtime.WhenDataAvailable(pollable).SelectMany(Transform);
            var pollable1 = properties.GetByCompareId<IPollable>("FirmwareRevision");
            IObservable<(string, string)> values2O =
                device.Runtime.WhenDataAvailable(pollable1).SelectMany(Transform);
            var pollable2 = properties.GetByCompareId<IPollable>("SerialNumber");
            IObservable<(string, string)> values3O =
                device.Runtime.WhenDataAvailable(pollable2).SelectMany(Transform);

            // td400channels gets the display names of the three polled channels in the same order
            // as the concatenated stream: order number, firmware revision, serial number. It uses
            // CultureInfo.CurrentUICulture, while Transform uses LanguageHandler.CurrentUiCulture.
            td400channels = new List<string>();
            td400channels.Add(pollable.GetText(CultureInfo.CurrentUICulture));
            td400channels.Add(pollable1.GetText(CultureInfo.CurrentUICulture));
            td400channels.Add(pollable2.GetText(CultureInfo.CurrentUICulture));
            IObservable<(string, string)> observable = Observable.Concat(values1O, values2O, values3O);

            return observable;
        }

        public IEnumerable<(string, string)> Transform(ChangedValues c)
        {
            // Produces one pair per changed channel, in channel order: the channel's display name
            // and its value as display text in the current UI culture. Date and time values are
            // shown in the system's default time zone from the tz database.
            List<(string, string)> values = new List<(string, string)>(c.Channels.Count);
            foreach (IPollable channel in c.Channels)
            {
                string item = channel.GetText(LanguageHandler.CurrentUiCulture);
                string valueText = c.Values.GetValue(channel, LanguageHandler.CurrentUiCulture, DateTimeZoneProviders.Tzdb.GetSystemDefault()).ToDisplayString();
                values.Add((item, valueText));
            }

            return values;
        }
    }
}
