/*
 * GetSlot1 and SetSlot1 read and write a nullable int for a property instances set.
 */
namespace Siemens.Automation.PMC.Core.Project
{
    public interface IPropertyValueToStorageMapping
    {
        int? GetSlot1(IParameterSetItemInstances properties);
        void SetSlot1(IParameterSetItemInstances properties, int? value);
    }
}
