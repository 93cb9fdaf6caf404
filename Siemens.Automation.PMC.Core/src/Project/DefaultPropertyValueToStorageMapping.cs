/*
 * Maps the module plugged into slot 1 to and from the value of the Slot1_PluggedModule property.
 */
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project {
  public class DefaultPropertyValueToStorageMapping : IPropertyValueToStorageMapping {
    int? IPropertyValueToStorageMapping.GetSlot1(IParameterSetItemInstances properties) {
      var pSlot1 = (IStorageItem)properties.GetByCompareId<IProperty>("Slot1_PluggedModule");
      // Returns null when the property is not present.
      return pSlot1?.Value.ToInt();
    }

    void IPropertyValueToStorageMapping.SetSlot1(IParameterSetItemInstances properties, int? value) {
      // A null value leaves the property unchanged, and so does a missing property.
      if (value != null) {
        var pSlot1 = (IStorageItem)properties.GetByCompareId<IProperty>("Slot1_PluggedModule");
        pSlot1?.Value.SetValue((int)value, false);
      }
    }
  }
}
