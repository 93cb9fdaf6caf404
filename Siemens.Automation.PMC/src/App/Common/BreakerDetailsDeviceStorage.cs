/*
 * Supplies the initial data for a Sentron 3VA breaker device, taken either from a
 * quick-installation breaker item or from a breaker entry. The storage sets three things: the
 * device name, four identification properties and a Modbus communication interface. Links, widgets
 * and cloud data are left untouched. The entry constructor builds an item that copies the entry's
 * address and order number. Because of that, the getters below read the item first and use the
 * entry only for values the item lacks.
 */
using System;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Project;
using System.IO;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Device.Sentron3VA;
using Siemens.Automation.PMC.Device.COMx00;

namespace Siemens.Automation.PMC.App.Common
{
    public class BreakerDetailsDeviceStorage : IDeviceStorage
    {
        private readonly QuickInstallationBreakerItem _item;
        private readonly BreakerEntry _breakerEntry;

        /// <summary>
        /// With this constructor the entry stays null, so every getter falls back to its literal
        /// default (0 or an empty string) whenever the item lacks a value.
        /// </summary>
        public BreakerDetailsDeviceStorage(QuickInstallationBreakerItem item)
        {
            this._item = item;
        }

        public BreakerDetailsDeviceStorage(BreakerEntry breakerEntry)
        {
            this._breakerEntry = breakerEntry;

            // With this constructor the COM order number, COM serial number and plant identifier
            // stay null on the item. Because of that, the COM order number and the breaker order
            // number both come out as the entry's order number, the serial number comes from the
            // entry, and the plant identifier is empty.
            this._item = new QuickInstallationBreakerItem()
            {
                BreakerAddress = _breakerEntry.UnitAddress,
                OrderNumber = _breakerEntry.OrderNumber
            };
        }


        Task IProjectItemStorage.LoadNameAsync(IProjectItem projectItem)
        {
            // The name is the 3VA type's default text followed by " /" and the breaker address;
            // address 5 gives "<type text> /5".
            projectItem.Name = $"{Sentron3VA.TypeId.GetDefaultText()} /{GetBreakerAddress()}";
            return Task.CompletedTask;
        }

        Task IProjectItemStorage.LoadLinksAsync(IProjectItem projectItem)
        {
            return Task.CompletedTask;
        }

        Task IParameterSetContainerStorage.LoadPropertiesAsync(IParameterSetContainer parameterSetContainer, IParameterSetItemInstances properties)
        {
            // Each property is looked up by its key in the parameter set and given the matching
            // value from the getters below.
            properties.Get<IStorageItem>("COM_ACC_IM0_DATA_OrderNumber").Value.SetValue(GetComModuleOrderNumber(), false);
            properties.Get<IStorageItem>("COM_ACC_IM0_DATA_SerialNumber").Value.SetValue(GetComModuleSerialNumber(), false);
            properties.Get<IStorageItem>("IDENT_BREAKER_IM0_DATA_ORIG_OrderNumber").Value.SetValue(GetOrderNumber(), false);
            properties.Get<IStorageItem>("IDENT_BREAKER_IM1_DATA_IM1_DATA_TAG_FUNKTION").Value.SetValue(GetPlantIdentifier(), false);

            return Task.CompletedTask;
        }

        Task IParameterSetContainerStorage.LoadWidgetsAsync(IParameterSetContainer parameterSetContainer, IWidgetInstances widgets)
        {
            return Task.CompletedTask;
        }

        async Task IDeviceStorage.LoadComInterfaceAsync(IDevice device, IComInterfaceFactory comInterfaceFactory)
        {
            // Sentron3VA als Modbus-Gerät -> 0x60 (PORT_MODBUS_RTU)
            await device.SetComInterfaceAsync(comInterfaceFactory.Create(device.TypeId, DeviceInterfaceId.Com060, new DeviceAddressComInterfaceDataProvider(new ModbusAddress(GetBreakerAddress())))).ConfigureAwait(false);
        }

        Task IDeviceStorage.LoadCloudDataAsync(IDevice device, ICloudData cloudData)
        {
            return Task.CompletedTask;
        }


        private byte GetBreakerAddress()
        {
            // BreakerAddress is a non-nullable byte, so whenever an item exists its address wins,
            // even when it is 0; the entry's address is used only when the item is null.
            return _item?.BreakerAddress ?? _breakerEntry?.UnitAddress ?? 0;
        }

        private string GetComModuleOrderNumber()
        {
            // Returns the item's COM order number if it has one, otherwise the breaker entry's
            // order number, otherwise an empty string.
            return _item?.ComModuleOrderNumber ?? _breakerEntry?.OrderNumber ?? "";
        }

        private string GetComModuleSerialNumber()
        {
            return _item?.ComModuleSerialNumber ?? _breakerEntry?.SerialNumber ?? "";
        }

        private string GetOrderNumber()
        {
            return _item?.OrderNumber ?? "";
        }

        private string GetPlantIdentifier()
        {
            return _item?.PlantIdentifier ?? "";
        }
    }
}
