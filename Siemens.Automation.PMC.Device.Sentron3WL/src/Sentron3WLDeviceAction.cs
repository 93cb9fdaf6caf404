/*
 * Checks the device's live configuration against the values in its parameter set. During device
 * validation, two steps are put into the action queue: a product name check, then a configuration
 * check. The configuration check reads a batch of data points and derives a communication module
 * and a trip unit code from them. It then hands each read value, paired with its matching
 * parameter property, to a validation object, which compares them all at the end. Each queued step
 * moves the queue on by calling Continue itself.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using static Siemens.Automation.PMC.Core.Com.DeviceInformation;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet;

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    /// <summary>
    /// Registered under the "Default" action name; the other actions below derive from this class
    /// and inherit its DeviceValidationAsync override.
    /// </summary>
    [DeviceAction("Default")]
    public class Sentron3WLDeviceAction : DeviceAction
    {
        public Sentron3WLDeviceAction(IDeviceActionEnvironment environment) : base(environment)
        {
        }

        /// <summary>
        /// The real work runs later from the queue, so this method only queues the two steps,
        /// starts the queue with Continue and returns a completed task.
        /// </summary>
        protected override Task DeviceValidationAsync(DeviceActionContext context)
        {
            context.Queue.Insert(ValidateCanConnectAsync, ValidateConfigurationAsync);
            context.Queue.Continue();

            return Task.CompletedTask;
        }

        private async Task ValidateCanConnectAsync(DeviceActionContext context)
        {
            //protect against loading incorrect CFC
            if (!await ValidateProductNameAsync(context).ConfigureAwait(false))
            {
                // This return skips Continue, so a failed product name check does not start the
                // configuration step from here.
                return;
            }

            context.Queue.Continue();
        }

        private async Task ValidateConfigurationAsync(DeviceActionContext context)
        {
            // The cast throws InvalidCastException if the device does not implement
            // IParameterSetContainer; the returned parameters hold the expected values that each
            // read value is compared with.
            var parameters = await ((IParameterSetContainer) context.Device).GetPropertiesAsync().ConfigureAwait(false);
            var validation = context.DeviceInformation.Validate();

            // Every data point used by the checks below is read in this one request; the
            // module-specific bytes and the COM35 firmware version are read separately, and only
            // when they are needed.
            var dataPointValues = await context.ReadDataPointsAsync(new[]
            {
                nameof(ParameterSet.DataPoints.ControlEnableDPWrite),
                nameof(ParameterSet.DataPoints.EnvEquipID),
                nameof(ParameterSet.DataPoints.EnvHardSoftTripUnit),
                nameof(ParameterSet.DataPoints.EnvICWLine_ICW),
                nameof(ParameterSet.DataPoints.EnvInterruptClass),
                nameof(ParameterSet.DataPoints.EnvLL),
                nameof(ParameterSet.DataPoints.EnvPol),
                nameof(ParameterSet.DataPoints.EnvRatingPlug),
                nameof(ParameterSet.DataPoints.EnvSizeCircuitBreaker),
                nameof(ParameterSet.DataPoints.EnvTripUnitName),
                nameof(ParameterSet.DataPoints.GFModule),
                nameof(ParameterSet.DataPoints.GFModule_COM15),
                nameof(ParameterSet.DataPoints.StatusCubicleBusModule)
            }).ConfigureAwait(false);

            // This can be null; the ?. below and the null check near the end then treat every
            // module flag as absent.
            var statusCubicleBusModule = dataPointValues.GetStructure<StatusCubicleBusModule>(nameof(ParameterSet.DataPoints.StatusCubicleBusModule));

            // Stays COM_NoCOM unless the Com15 flag is set, and the ground fault check below
            // depends on that default.
            var configCommMod = CONFIG_Communication_module.COM_NoCOM;

            // The comparison with true is false both for a null structure and for a cleared flag,
            // so neither case leads to the extra reads.
            if (statusCubicleBusModule?.Com15 == true)
            {
                //detect COM35 connected
                var inOutCommunicationBoxExByte = await context.ReadDataPointsAsync(new[]
                    {nameof(ParameterSet.DataPoints.ControlInOutComBoxEx_PropertyByte)}).ConfigureAwait(false);

                // Any non-zero value selects COM35; for example, a byte of 0 falls through to the
                // baud rate test.
                if (inOutCommunicationBoxExByte.GetByteValue(nameof(ParameterSet.DataPoints.ControlInOutComBoxEx_PropertyByte)) > 0)
                {
                    configCommMod = CONFIG_Communication_module.COM_COM35;
                }
                else
                {
                    // Reached only when Com15 is set and COM35 is not detected; the baud rate byte
                    // then chooses between the two remaining modules.
                    var baudrateByte = await context.ReadDataPointsAsync(new[]
                        {nameof(ParameterSet.DataPoints.Baudrate_PropertyByte)}).ConfigureAwait(false);

                    // A baud rate byte of 3, for example, gives COM_COM16, and 0 gives COM_COM15.
                    configCommMod = baudrateByte.GetByteValue(nameof(ParameterSet.DataPoints.Baudrate_PropertyByte)) >
                                    0
                        ? CONFIG_Communication_module.COM_COM16
                        : CONFIG_Communication_module.COM_COM15;
                }
            }

            // The enum is compared through its numeric value written as an invariant culture
            // string, so the "COM" property must hold that same number.
            validation.Property(((int) configCommMod).ToString(CultureInfo.InvariantCulture),
                parameters.Get<IProperty>("COM"));

            if (configCommMod == CONFIG_Communication_module.COM_COM35)
            {
                var com35DataPoints = await context.ReadDataPointsAsync(new[]
                {
                    nameof(ParameterSet.DataPoints.VersionFirmwareBinary)
                }).ConfigureAwait(false);

                // If the version structure is missing, null is passed instead of a version string;
                // ToString(2) sets how the version is formatted for comparison.
                validation.Property(com35DataPoints
                    .GetStructure<DeviceVersion>(nameof(ParameterSet.DataPoints.VersionFirmwareBinary))
                    ?.ToString(2), parameters.Get<IProperty>("COM35 firmware version"));
            }


            var etuCode = 0;
            // Turns the trip unit name read from the device into the code compared with "ETU"; a
            // value not listed, such as 12, leaves the code at 0. For example, 17 through 20 all
            // give 3.
            switch (dataPointValues.GetIntValue(nameof(ParameterSet.DataPoints.EnvTripUnitName)))
            {
                case 4:
                case 5:
                case 6:
                case 7:
                    etuCode = 1;
                    break;
                case 8:
                case 9:
                    etuCode = 4;
                    break;
                case 13:
                case 14:
                    etuCode = 6;
                    break;
                case 17:
                case 18:
                case 19:
                case 20:
                    etuCode = 3;
                    break;
                case 21:
                    etuCode = 5;
                    break;
                case 22:
                    if (dataPointValues.GetStructure<DeviceVersion>(nameof(ParameterSet.DataPoints.EnvHardSoftTripUnit))
                        ?.ToVersion().CompareTo(new Version("1.0.5.0")) >= 0)
                    {
                        etuCode = 100;
                    }
                    else
                    {
                        etuCode = 7;
                    }

                    break;
                case 23:
                    etuCode = 2;
                    break;
                case 43:
                    etuCode = 8;
                    break;
                case 44:
                    etuCode = 9;
                    break;
            }

            // With a trip unit code of 0, frame size, Aic, Poles and ICW are all left out of the
            // check; the gates below apply the same rule.
            if (etuCode != 0)
            {
                validation.Property(
                    dataPointValues.GetIntValue(nameof(ParameterSet.DataPoints.EnvSizeCircuitBreaker))
                        .ToString(CultureInfo.InvariantCulture),
                    parameters.Get<IProperty>("FrameSize"));

                validation.Property(
                    dataPointValues.GetIntValue(nameof(ParameterSet.DataPoints.EnvInterruptClass))
                        .ToString(CultureInfo.InvariantCulture), parameters.Get<IProperty>("Aic"));
            }


            // The ETU code itself, the rating plug and the line voltage are checked whatever the
            // code is, including 0.
            validation.Property(etuCode.ToString(CultureInfo.InvariantCulture), parameters.Get<IProperty>("ETU"));
            validation.Property(
                dataPointValues.GetIntValue(nameof(ParameterSet.DataPoints.EnvRatingPlug))
                    .ToString(CultureInfo.InvariantCulture), parameters.Get<IProperty>("In"));


            if (etuCode != 0)
            {
                validation.Property(
                    dataPointValues.GetIntValue(nameof(ParameterSet.DataPoints.EnvPol))
                        .ToString(CultureInfo.InvariantCulture),
                    parameters.Get<IProperty>("Poles"));
            }

            validation.Property(
                dataPointValues.GetIntValue(nameof(ParameterSet.DataPoints.EnvLL)).ToString(CultureInfo.InvariantCulture),
                parameters.Get<IProperty>("Ue"));

            if (etuCode != 0)
            {
                validation.Property(
                    dataPointValues.GetIntValue(nameof(ParameterSet.DataPoints.EnvICWLine_ICW))
                        .ToString(CultureInfo.InvariantCulture), parameters.Get<IProperty>("ICW"));
            }


            //Build a valid ground fault, module byte to have the same format as parameters extension
            var groundFaultModProperty = nameof(ParameterSet.DataPoints.GFModule);
            // Without a communication module, the GFModule_COM15 data point is read instead of
            // GFModule.
            if (configCommMod == CONFIG_Communication_module.COM_NoCOM)
            {
                groundFaultModProperty = nameof(ParameterSet.DataPoints.GFModule_COM15);
            }

            // The byte is cast to PropertyByteQuality, and only whether its Okay flag is set is
            // compared with "GroundFaultModule".
            validation.Property(
                ((PropertyByteQuality) dataPointValues.GetByteValue(groundFaultModProperty, null, 255))
                .IsSet(PropertyByteQuality.Okay), parameters.Get<IProperty>("GroundFaultModule"));

            // Each flag of the cubicle bus module status is matched with its own parameter
            // property; all of them are skipped when the structure could not be read.
            if (statusCubicleBusModule != null)
            {
                validation.Property(statusCubicleBusModule.MeteringFunctionPlus, parameters.Get<IProperty>("Metering Fct."));
                validation.Property(statusCubicleBusModule.BreakerStatusSensorBss, parameters.Get<IProperty>("BSS"));
                validation.Property(statusCubicleBusModule.BdaOrBdaPlus, parameters.Get<IProperty>("BDA"));
                validation.Property(statusCubicleBusModule.ZsiModule, parameters.Get<IProperty>("ModulZSI"));
                validation.Property(statusCubicleBusModule.DigitalInputModule1, parameters.Get<IProperty>("ModulDI #1"));
                validation.Property(statusCubicleBusModule.DigitalInputModule2, parameters.Get<IProperty>("ModulDI #2"));
                validation.Property(statusCubicleBusModule.DigitalOutputModule1, parameters.Get<IProperty>("ModulDO #1"));
                validation.Property(statusCubicleBusModule.DigitalOutputModule2, parameters.Get<IProperty>("ModulDO #2"));
                validation.Property(statusCubicleBusModule.AnalogOutputModule1, parameters.Get<IProperty>("ModulAO #1"));
                validation.Property(statusCubicleBusModule.AnalogOutputModule2, parameters.Get<IProperty>("ModulAO #2"));
                validation.Property(statusCubicleBusModule.ConfigurableDigitalOutputModule,
                    parameters.Get<IProperty>("ModulConfOutput"));
            }

            validation.Property(
                dataPointValues.GetIntValue(nameof(ParameterSet.DataPoints.ControlEnableDPWrite))
                    .ToString(CultureInfo.InvariantCulture), parameters.Get<IProperty>("ControlEnableDPWrite"));

            validation.Property(parameters.Get<IProperty>("EnvEquipID"));
            // Every pair added above is compared here, so this call must stay after the last
            // Property call.
            validation.QueryDifferences(context);
        }
    }
}
