/*
 * Defines the default device action for COMx00 devices and the Ping action built on it. Validation
 * is split into two queued steps. ValidateCanConnect checks bootloader state, product name, order
 * number and firmware as read from the device. ValidateConfigurationAsync then compares the
 * device's identity data with the project properties. ValidateCanConnect returns early, without
 * calling context.Queue.Continue, when a check fails. Ping hands its work to
 * PingDeviceActionHelper and exposes the helper's results through its interfaces.
 */
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;


namespace Siemens.Automation.PMC.Device.COMx00
{
    /// <summary>
    /// Device actions for Core and BDS 
    /// </summary>
    [DeviceAction("Default")]
    public class COMx00DeviceAction : DeviceAction
    {
        /// <summary>
        /// Initializes the device action
        /// </summary>
        /// <param name="environment">Device action environment</param>
        public COMx00DeviceAction(IDeviceActionEnvironment environment) : base(environment)
        {
        }

        /// <summary>
        /// Performs the device validation
        /// </summary>
        /// <param name="context">Device action context</param>
        /// <returns></returns>
        protected override Task DeviceValidationAsync(DeviceActionContext context)
        {
            // Queues the connection checks and then the configuration comparison; Continue moves
            // the queue on.
            context.Queue.Insert(ValidateCanConnect, ValidateConfigurationAsync);
            context.Queue.Continue();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Validates that the device can be connected
        /// </summary>
        /// <param name="context">Device action context</param>
        /// <returns></returns>
        private async Task ValidateCanConnect(DeviceActionContext context)
        {
            // The bootloader flag is first read at the configured address; only if that read
            // yields no value is it read again at ModbusAddress.Device.
            var globalStateValues = await context.ReadDataPointsAsync("BDS_GLOBAL_STATE/BDS_GLOBAL_DEVICE_STATE_BOOTLOADER_ACTIVE").ConfigureAwait(false);
            if (!globalStateValues.HasValue("BDS_GLOBAL_STATE/BDS_GLOBAL_DEVICE_STATE_BOOTLOADER_ACTIVE"))
            {
                var deviceAddressStateValues = await context.ReadDataPointsAsync(ModbusAddress.Device, "BDS_GLOBAL_STATE/BDS_GLOBAL_DEVICE_STATE_BOOTLOADER_ACTIVE").ConfigureAwait(false);
                // A missing value defaults to false, so only an explicit true is reported as
                // bootloader mode.
                if (deviceAddressStateValues.GetBoolValue("BDS_GLOBAL_STATE/BDS_GLOBAL_DEVICE_STATE_BOOTLOADER_ACTIVE", null, false))
                {
                    FeedbackErrorDeviceInBootloaderMode(context);
                    return;
                }
            }

            // Stops here, without continuing the queue, when the product name check fails.
            if (!await ValidateProductNameAsync(context).ConfigureAwait(false))
            {
                return;
            }

            var properties = await context.Device.GetPropertiesAsync().ConfigureAwait(false);

            // The IM0 identity data supply the order number and firmware version that the checks
            // below and the later comparison use.
            var im0Data = await context.ReadDataPointAsync<Im0Data>("IM0Data").ConfigureAwait(false);
            context.DeviceInformation.OrderNumber = im0Data.OrderId;
            context.DeviceInformation.FirmwareVersion = im0Data.SoftwareRevision;
            // Strict firmware checking is turned off before the firmware is compared with the
            // Firmware list.
            context.DeviceInformation.IsStrictFirmwareCheck = false;

            // The order number must appear in the Variant drop-down list and the firmware in the
            // Firmware list; a miss in either reports its own error and stops.
            if (!context.DeviceInformation.IsOrderNumberSupported(properties.Get<IProperty>("Variant").DropDownList))
            {
                FeedbackErrorUnknownOrderNumber(context);
                return;
            }

            if (!context.DeviceInformation.IsFirmwareSupported(properties.Get<IProperty>("Firmware").DropDownList))
            {
                FeedbackErrorUnknownFirmwareVersion(context);
                return;
            }

            // Reached only when every check above has passed.
            context.Queue.Continue();
        }

        private async Task ValidateConfigurationAsync(DeviceActionContext context)
        {
            var properties = await context.Device.GetPropertiesAsync().ConfigureAwait(false);

            // Each validate call registers one property comparison, and QueryDifferences runs
            // after all of them.
            var validate = context.DeviceInformation.Validate();
            validate.OrderNumber(properties.Get<IProperty>("Variant"));
            validate.Firmware(properties.Get<IProperty>("Firmware"));

            // IM1 data are optional: when the read yields null, the plant and location tags are
            // neither added nor compared.
            var im1Data = await context.TryReadDataPointAsync<Im1Data>("BDS_ID_IM1_DATA").ConfigureAwait(false);
            if (im1Data != null)
            {
                context.DeviceInformation.Add("BDS_ID_IM1_DATA_IM1_DATA_TAG_FUNKTION", im1Data.PlantIdentifier);
                context.DeviceInformation.Add("BDS_ID_IM1_DATA_IM1_DATA_TAG_LOCATION", im1Data.LocationIdentifier);
                validate.Property(properties.Get<IProperty>("BDS_ID_IM1_DATA_IM1_DATA_TAG_FUNKTION"));
                validate.Property(properties.Get<IProperty>("BDS_ID_IM1_DATA_IM1_DATA_TAG_LOCATION"));
            }

            validate.QueryDifferences(context);
        }
    }

    /// <summary>
    /// Ping device action
    /// </summary>
    [DeviceAction("Ping")]
    public class Ping : COMx00DeviceAction, IPingDeviceAction
    {
        private readonly PingDeviceActionHelper _helper;

        /// <summary>
        /// Initializes the device action
        /// </summary>
        /// <param name="environment">Device action environment</param>
        public Ping(IDeviceActionEnvironment environment)
            : base(environment)
        {
            // Ping keeps one helper for its lifetime; ExecuteAsync runs it, and the interface
            // members read its results.
            _helper = new PingDeviceActionHelper().Init(this, null);
        }
        /// <summary>
        /// Performs the ping task
        /// </summary>
        /// <param name="context">Device action context</param>
        /// <returns></returns>
        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            await _helper.ExecuteAsync(context).ConfigureAwait(false);
            context.Queue.Continue();
        }

        /// <summary>
        /// These explicit interface members forward to the helper's payload, success flag and found
        /// type.
        /// </summary>
        Newtonsoft.Json.Linq.JObject PMC.Core.Com.IContent.Payload => _helper.Payload;
        bool IPingDeviceAction.IsSuccess => _helper.IsSuccess;
        Siemens.Automation.PMC.Core.Project.TypeId IPingDeviceAction.FoundType => _helper.FoundType;
    }
}
