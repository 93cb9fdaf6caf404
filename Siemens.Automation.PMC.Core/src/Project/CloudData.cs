/*
 * Holds a device's cloud data configuration: its groups of data points and the parameter set
 * instances those points are resolved against. The modified state is stored in the device's flags,
 * and changes in groups or their points bubble up to set it.
 */
using System;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
    public class CloudData : ICloudData
    {
        private readonly IDevice _device;
        private CloudDataGroups _groups;

        public bool IsModified
        {
            get => _device.Flags?.IsModifiedCloudData ?? false;
            set
            {
                // Without device flags the modified state is not stored, and the assignment has no
                // effect.
                if (_device?.Flags != null)
                    _device.Flags.IsModifiedCloudData = value;
            }
        }

        internal IParameterSetItemInstances DataPoints { get; }
        
        IDevice ICloudData.Device => _device;

        public CloudDataGroups Groups
        {
            get => _groups;
            set
            {
                // The new collection is attached before the old one is detached; value must not be
                // null, because its Parent is set.
                value.Parent = this;
                if (_groups != null)
                    _groups.Parent = null;
                _groups = value;
            }
        }
        
        bool ICloudData.Clear() => Groups.Clear();

        public CloudData(IDevice device, IParameterSetItemInstances dataPoints)
        {
            _device = device;
            DataPoints = dataPoints;
            Groups = new CloudDataGroups();
        }
    }
}
