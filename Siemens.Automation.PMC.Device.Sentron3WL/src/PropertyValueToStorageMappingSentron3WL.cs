/*
 * Maps the configured communication module to the storage slot number. It reads the "COM" property
 * and returns 1 for COM16, 2 for COM15, 3 for COM35, and null for any other module. Setting the
 * slot through this mapping is rejected.
 */
using System;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet;

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    public class PropertyValueToStorageMappingSentron3WL : IPropertyValueToStorageMapping
    {
        int? IPropertyValueToStorageMapping.GetSlot1(IParameterSetItemInstances properties)
        {
            var com = properties.Get<IProperty>("COM").Value.ToEnum<CONFIG_Communication_module>();
            switch(com)
            {
                case CONFIG_Communication_module.COM_COM15:
                    return 2;
                case CONFIG_Communication_module.COM_COM16:
                    return 1;
                case CONFIG_Communication_module.COM_COM35:
                    return 3;
                default:
                    // Null means no slot is assigned to the selected module.
                    return null;
            }
        }

        void IPropertyValueToStorageMapping.SetSlot1(IParameterSetItemInstances properties, int? value)
        {
            // The slot is derived from the "COM" property only, so it cannot be set directly.
            throw new NotSupportedException();
        }
    }
}
