namespace Siemens.Automation.PMC.Core.Project
{
    /// <summary>
    /// Data a com interface is created from.
    /// </summary>
    public interface IComInterfaceDataProvider
    {
    }
}
