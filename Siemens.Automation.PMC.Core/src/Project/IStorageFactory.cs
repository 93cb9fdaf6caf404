/*
 * Creates storage either with no argument or for a given ProjectStorageId.
 */
namespace Siemens.Automation.PMC.Core.Project
{
    public interface IStorageFactory
    {
        IStorage Create();
        IStorage Create(ProjectStorageId storageTypeId);
    }
}
