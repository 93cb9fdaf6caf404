/*
 * Supplies the data that a project-item factory loads into a breaker device built from a
 * BreakerEntry: its name, its order and serial numbers, and a communication interface. That
 * interface reaches the breaker through a gateway device at the entry's unit address. The loaders
 * for links, widgets and cloud data leave their targets untouched and complete at once.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.COMx00;
using Siemens.Automation.PMC.Device.Sentron3VA;

namespace Siemens.Automation.PMC.Models
{
    public class BreakerEntryDeviceStorage : IDeviceStorage, IParameterSetContainerStorage, IProjectItemStorage
    {
        private readonly IDevice _gateway;
        private readonly BreakerEntry _entry;

        public BreakerEntryDeviceStorage(IDevice gateway, BreakerEntry entry)
        {
            _gateway = gateway;
            _entry = entry;
        }

        Task IProjectItemStorage.LoadNameAsync(IProjectItem projectItem)
        {
            // The name joins the Sentron3VA default type text and the unit address; for example,
            // unit address 5 gives "<default text> /5".
            projectItem.Name = $"{Sentron3VA.TypeId.GetDefaultText()} /{_entry.UnitAddress}";
            return Task.CompletedTask;
        }

        Task IProjectItemStorage.LoadLinksAsync(IProjectItem projectItem)
        {
            return Task.CompletedTask;
        }

        Task IParameterSetContainerStorage.LoadPropertiesAsync(IParameterSetContainer parameterSetContainer,
            IParameterSetItemInstances properties)
        {
            // Copies the entry's order and serial numbers into the two identification properties,
            // looked up by their keys.
            properties.Get<IStorageItem>("COM_ACC_IM0_DATA_OrderNumber").Value.SetValue(_entry.OrderNumber, false);
            properties.Get<IStorageItem>("COM_ACC_IM0_DATA_SerialNumber").Value.SetValue(_entry.SerialNumber, false);

            return Task.CompletedTask;
        }

        Task IParameterSetContainerStorage.LoadWidgetsAsync(IParameterSetContainer parameterSetContainer,
            IWidgetInstances widgets)
        {
            return Task.CompletedTask;
        }

        async Task IDeviceStorage.LoadComInterfaceAsync(IDevice device, IComInterfaceFactory comInterfaceFactory)
        {
            // The device does not talk to the breaker directly. The data provider routes requests
            // through the gateway device, addressed by the entry's unit address wrapped in a
            // ModbusAddress. The interface is created for the device's own type id.
            await device.SetComInterfaceAsync(
                    comInterfaceFactory.Create(device.TypeId,
                        new GatewayComInterfaceDataProvider(_gateway, new ModbusAddress(_entry.UnitAddress), 0)))
                .ConfigureAwait(false);
        }

        Task IDeviceStorage.LoadCloudDataAsync(IDevice device, ICloudData cloudData)
        {
            return Task.CompletedTask;
        }
    }
}
