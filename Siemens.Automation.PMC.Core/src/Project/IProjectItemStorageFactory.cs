/*
 * Creates item storage for a given ProjectStorageId.
 */
namespace Siemens.Automation.PMC.Core.Project
{
    public interface IProjectItemStorageFactory
    {
        IProjectItemStorage Create(ProjectStorageId projectStorageId);
    }
}
