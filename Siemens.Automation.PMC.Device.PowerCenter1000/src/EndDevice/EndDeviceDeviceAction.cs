/*
 * Base device action for the end devices, registered as the default action. It checks before
 * connecting that the identity the device reports matches a supported variant, and later compares
 * configuration against that variant. ValidateCanConnect reads identification from the device,
 * stores it in DeviceInformation, and then either reports an unknown order number or lets the
 * action queue continue. ValidateConfiguration validates the order number held in
 * DeviceInformation, which ValidateCanConnect fills. IsNotConnectableAsync asks the gateway
 * parent, not the device itself, for the device's status.
 */
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using System;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.PowerCenter1000.ParameterSet;

namespace Siemens.Automation.PMC.Device.EndDevice
{
    [DeviceAction("Default")]
    public class EndDeviceDeviceAction : DeviceAction
    {
        /// <summary>
        /// Action name shared by the DeviceAction attribute on ReadMeasuredValueLog.
        /// </summary>
        public const string ReadMeasuredValueLog = "ReadMeasuredValueLog";

        public EndDeviceDeviceAction(IDeviceActionEnvironment environment) : base(environment)
        {
        }

        protected async Task ValidateCanConnect(DeviceActionContext context)
        {
            var properties = await context.Device.GetPropertiesAsync().ConfigureAwait(false);

            var identification = await context.ReadDataPointAsync<Im0Data>("IDENT_IM0").ConfigureAwait(false);

            // The identity is stored before the support check, so it stays in DeviceInformation
            // whether or not the order number is accepted.
            context.DeviceInformation.OrderNumber = identification.OrderId;
            context.DeviceInformation.FirmwareVersion = identification.SoftwareRevision;
            context.DeviceInformation.IsStrictFirmwareCheck = false;
            var dropDownList = properties.Get<IProperty>("Variant").DropDownList;

            // The queue is continued only when the order number is among the Variant property's
            // drop-down choices; otherwise the error feedback is given instead.
            if (!context.DeviceInformation.IsOrderNumberSupported(dropDownList))
            {
                FeedbackErrorUnknownOrderNumber(context);
            }
            else
            {
                context.Queue.Continue();
            }
        }

        protected async Task ValidateConfiguration(DeviceActionContext context)
        {
            var properties = await context.Device.GetPropertiesAsync().ConfigureAwait(false);

            var validation = context.DeviceInformation.Validate();
            validation.OrderNumber(properties.Get<IProperty>("Variant"));
            validation.QueryDifferences(context);
        }

        static async Task<bool> IsNotConnectableAsync(DeviceActionContext context)
        {
            // 1. Get unit id of the device
            var comInterface = await context.Device.GetComInterfaceAsync().ConfigureAwait(false);
            // The device's own address becomes the Modbus unit id that selects the gateway's
            // per-unit status data point.
            var address = comInterface.DeviceAddress.ToModbusAddress();

            // 2. Get ident device status of gateway
            var parent = await (await context.Device.GetLinksAsync().ConfigureAwait(false))
                         .GetGatewayParentAsync().ConfigureAwait(false);
            var parentChannels = await parent.GetChannelsAsync().ConfigureAwait(false);
            var dataPointAddress = parentChannels.Get<IDataPointAddress>(
                                        IndexedNames.GetNameOf_IDENT_DEVICE_STATUS_UNIT_ID(address));

            // The read goes through the parent's communication, since the status data point
            // belongs to the gateway's channels.
            var communication = await (await parent.GetComInterfaceAsync()
                                     .ConfigureAwait(false)).GetAsync().ConfigureAwait(false);
            var dataPoints = await communication.GetFeatureAsync<ICommunicationFeatureDataPoints>
                                (parent);
            var values = await dataPoints.ReadDataPointsAsync(communication,
                                                              new[] { dataPointAddress },
                                                              context.CancellationToken)
                .ConfigureAwait(false);

            var deviceState = values.GetUIntValue(IndexedNames.GetNameOf_IDENT_DEVICE_STATUS_UNIT_ID(address));
            // Any status other than 3 counts as not connectable; a value of 3 gives false.
            return deviceState != 3;
        }
    }
}
