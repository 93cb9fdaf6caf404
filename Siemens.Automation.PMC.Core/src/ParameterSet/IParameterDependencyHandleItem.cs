namespace Siemens.Automation.PMC.Core.ParameterSet
{
    internal interface IParameterDependencyHandleItem : IParameterDependencyItem
    {
    }
}
