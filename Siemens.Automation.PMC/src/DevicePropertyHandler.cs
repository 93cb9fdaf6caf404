/*
 * Reads and copies device parameters for display and setup. GetIPAddress and
 * GetPlantIdentifierText pull text from a device's com interface and property set, and return an
 * empty string when nothing applies. CopyProperties and ReadAndUpdateSerialNumberParameter write
 * into a destination device inside its change scope and finish with AdjustDependenciesAsync. The
 * serial-number path first reads the live value from the source over its communication interface.
 * The two static helpers at the end decide which parameter-set items count as properties,
 * depending on whether runtime is active.
 */
using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Sentron3VA;
using Siemens.Automation.PMC.Device.Sentron3WL;
using Siemens.Automation.PMC.Com.Modbus;
using NodaTime;
using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Linq;

namespace Siemens.Automation.PMC
{
    public class DevicePropertyHandler
    {
        public async Task<string> GetIPAddress(IDevice device)
        {
            var comInterface = await device.GetComInterfaceAsync().ConfigureAwait(false);
            // Only these three interface kinds give an address string; any other interface yields
            // the empty string below.
            if (comInterface is ITcpComInterface || comInterface is Com060ComInterface || comInterface is ModbusRtuComInterface)
            {
                return await comInterface.GetAddressStringAsync().ConfigureAwait(false);
            }
            return string.Empty; //this is for serial device
        }
        public async Task<string> GetPlantIdentifierText(IDevice device)
        {
            var parameters = await device.GetPropertiesAsync().ConfigureAwait(false);
            
            // The compare ID is tried first, and the uniform-name lookup is awaited only when that
            // finds nothing.
            var property = parameters.GetByCompareId<IProperty>("PlantIdentifier");
            property = property ?? await parameters.GetByUniformNameAsync<IProperty>("PlantIdentifier");

            if (property != null)
            {
                var plantText = property.Value.ToDisplayString();
                // A value that displays as blank or whitespace is treated like a missing property,
                // so the caller gets either real text or an empty string.
                if (string.IsNullOrWhiteSpace(plantText) == false)
                {
                    return plantText;
                }
            }
            return string.Empty;
        }
        /// <summary>
        ///  Copy values to destParameter from sourceParamter
        /// </summary>
        /// <param name="source"></param>
        /// <param name="dest"></param>
        /// <returns></returns>
        public static async Task CopyProperties(IDevice source, IDevice dest)
        {
            await Using.Async(dest.Changes().Begin(), async () =>
            {
                var parameters = await source.GetPropertiesAsync().ConfigureAwait(false);
                var destparameters = await dest.GetPropertiesAsync().ConfigureAwait(false);

                // Properties are matched by Name. A source property with no property of the same
                // name on dest is skipped by the null-conditional call.
                parameters.GetAllItems<IProperty>().ForEach(x =>
                {
                    var destParamAddress = destparameters.Get<IProperty>(x.Name);
                    destParamAddress?.Value.SetValue(x.Value, false);
                });

                // Dependencies are adjusted once, after every value is set and while still inside
                // the change scope.
                await dest.AdjustDependenciesAsync().ConfigureAwait(false);
            });
        }


        /// <summary>
        /// Read the serialnumber from breaker and update serial number parameters
        /// </summary>
        /// <param name="source"></param>
        /// <param name="dest"></param>
        /// <param name="data"> ParameterData of QuickConfigurationItem </param>
        /// <returns> Success and ParameterDataItem </returns>
        public static async Task<(bool Success, ParameterDataItem ParameterDataItem)> ReadAndUpdateSerialNumberParameter(IDevice source, IDevice dest, ParameterData data)
        {
            var destParameters = await dest.GetPropertiesAsync().ConfigureAwait(false);
            // The communication object and its data-point feature are obtained before the type
            // check, so they are fetched even for an unsupported source type.
            var communication = await (await source.GetComInterfaceAsync().ConfigureAwait(false)).GetAsync().ConfigureAwait(false);
            var communicationBreakDataPoints = await communication.GetFeatureAsync<ICommunicationFeatureDataPoints>(source).ConfigureAwait(false);
            IPollable breakerSerialInfoProperty = null;
            
            // Each of the two breaker types keeps its serial information under a different
            // parameter name. Any other source type leaves the property null and returns (false,
            // null).
            if (source.TypeId == Sentron3VA.TypeId)
            {
                var parameters = await source.GetPropertiesAsync().ConfigureAwait(false);
                breakerSerialInfoProperty = parameters.Get<IPollable>("IDENT_BREAKER_IM0_DATA_ORIG_SerialNumber");
            }
            else if( source.TypeId == Sentron3WL.TypeId)
            {
                var parameters = await source.GetPropertiesAsync().ConfigureAwait(false);
                breakerSerialInfoProperty = parameters.Get<IPollable>("EnvIdentCircuitBreaker");
            }
            if(breakerSerialInfoProperty == null)
            {
                return (false, null);
            }
            
            var dataPoints = await communicationBreakDataPoints.ReadDataPointsAsync(communication, new[] { breakerSerialInfoProperty }).ConfigureAwait(false);
            // The value is read with the current UI culture and UTC as time zone. That same value
            // goes both to dest and to the matching parameter item.
            var identifier = dataPoints.GetValue(breakerSerialInfoProperty, CultureInfo.CurrentUICulture, DateTimeZone.Utc).Value;
            await Using.Async(dest.Changes().Begin(), async () =>
            {
                var destParamAddress = destParameters.Get<IProperty>(breakerSerialInfoProperty.Name);
                destParamAddress?.Value.SetValue(identifier, false);
                await dest.AdjustDependenciesAsync().ConfigureAwait(false);
            });

            // If no ParameterDataItem shares the property name, dest has already been updated, yet
            // the method still reports false.
            var paramData = data.Parameters.FirstOrDefault(x => x.Name == breakerSerialInfoProperty.Name);
            if (paramData != null)
            {
                paramData.ProjectValue = identifier;
                return (true, paramData);
            }
            return (false, null);
        }
        public static bool IsVisibleBasedOnRuntime(IParameterSetItem parameter, bool isRuntimeActive)
        {
            if (isRuntimeActive)
            {
                // In runtime an item is shown only if it is both pollable and a property. For
                // example, a non-pollable property is visible offline but hidden here.
                return parameter is IPollable && parameter is IProperty;
            }
            else
            {
                return parameter is IProperty;
            }
        }

        public static IProperty GetProperty(IParameterSetItem parameter, bool isRuntimeActive)
        {
            if (isRuntimeActive)
            {
                // Mirrors IsVisibleBasedOnRuntime. In runtime a property that is not also pollable
                // yields null; offline any property is returned.
                return parameter as IPollable as IProperty;
            }
            else
            {
                return parameter as IProperty;
            }
        }

    }
}
