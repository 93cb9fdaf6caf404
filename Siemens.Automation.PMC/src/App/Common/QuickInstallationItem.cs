/*
 * Wraps the basic information of one discovered device together with the breaker entries found
 * under it. Its properties pass the wrapped information through, and RefreshAsync links the item
 * to the project device that has the same MAC address. The breaker list starts empty and grows
 * through AddBreaker, which drives ChildCount and Breakers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Autofac;
using Siemens.Automation.PMC.Com.IpLess;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Device.COMx00;

namespace Siemens.Automation.PMC.App.Common
{
    public class QuickInstallationItem
    {
        private readonly IBasicDeviceInfo _basicDeviceInfo;
        private readonly List<BreakerEntry> _breakerEntries;

        public bool IsLoading { get; set; }

        public TypeId DeviceType => _basicDeviceInfo.DeviceType;

        public MacAddress MacAddress => _basicDeviceInfo.MacAddress;

        public string OrderNumber => _basicDeviceInfo.OrderNumber;

        public string PlantIdentifier => _basicDeviceInfo.PlantIdentifier;

        public IPAddress IpAddress => _basicDeviceInfo.IpAddress;

        /// <summary>
        /// Netmask and gateway are turned into text here, so a null value in the wrapped
        /// information throws when these properties are read.
        /// </summary>
        public string Netmask => _basicDeviceInfo.Netmask.ToString();

        public string Gateway => _basicDeviceInfo.Gateway.ToString();
        public IDevice Device { get; private set; }
        public int ChildCount => _breakerEntries?.Count ?? 0;

        public IEnumerable<BreakerEntry> Breakers => _breakerEntries;

        /// <summary>
        /// The tuple order is MAC address, IP address, netmask, gateway, plant identifier and
        /// device type, so the three IP addresses can be told apart only by position.
        /// </summary>
        public (MacAddress, IPAddress, IPAddress, IPAddress, string, TypeId) EthernetInterface =>
            (_basicDeviceInfo.MacAddress, _basicDeviceInfo.IpAddress, _basicDeviceInfo.Netmask,
                _basicDeviceInfo.Gateway, _basicDeviceInfo.PlantIdentifier, _basicDeviceInfo.DeviceType);

        public QuickInstallationItem(IBasicDeviceInfo basicDeviceInfo)
        {
            _basicDeviceInfo = basicDeviceInfo;
            // The capacity of 8 only sizes the list at the start; more entries can still be added.
            _breakerEntries = new List<BreakerEntry>(8);
            // Loading starts as true, and nothing in this class sets it back to false.
            IsLoading = true;
        }

        public void AddBreaker(IEnumerable<BreakerEntry> breakerEntries)
        {
            // Entries are appended without checking for duplicates, so adding the same entries
            // twice doubles ChildCount.
            _breakerEntries.AddRange(breakerEntries);
        }

        public IBasicDeviceInfo ToBasicDeviceInfo()
        {
            return _basicDeviceInfo;
        }

        public async Task RefreshAsync()
        {
            // Always the same project file and name; the project already cached in
            // ProjectHandler is used, and only without one is a container built to create it
            // (default registrations, without TD400 or platform support).
            var file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Project.splx");
            var project = await ProjectHandler.GetProjectAsync() ?? await ProjectHandler.CreateOrGetProjectAsync(ContainerHandler.BuildContainer(), file, "Project");
            var devices = await project.Items.GetItemsAsync<IDevice>();

            foreach (var device in devices)
            {
                var properties = await ((IParameterSetContainer)device).GetPropertiesAsync().ConfigureAwait(false);
                // The lookup can return several MAC properties; a device matches if any one of
                // them equals this item's MAC address.
                var macAddress = properties.Get<IProperty>(CompareIds.MacAddress);
                // Comparing the MacAddress, because for the TD400 there is no ip address available.
                if (macAddress.Any(p => p.Value.ToMacAddress().Equals(MacAddress)))
                {
                    // The first device that matches wins and the search stops. If no device
                    // matches, Device keeps its previous value.
                    Device = device;
                    return;
                }
            }
        }
    }
}
