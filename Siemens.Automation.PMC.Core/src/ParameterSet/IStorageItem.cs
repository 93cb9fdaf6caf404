/*
 * A parameter-set item whose held value is exposed read-only through Value.
 */
namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public interface IStorageItem: IParameterSetItem
    {
        IParameterSetItemValue Value { get; }
    }
}
