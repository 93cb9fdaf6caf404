/*
 * Creates a project item of a TypeId from either item storage or a storage id; an omitted objectId
 * becomes default(ObjectId).
 */
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.Project
{
    public interface IProjectItemFactory
    {
        Task<IProjectItem> CreateAsync(TypeId typeId, IProjectItemStorage projectItemStorage, ObjectId objectId = default(ObjectId));
        Task<IProjectItem> CreateAsync(TypeId typeId, ProjectStorageId projectStorageId, ObjectId objectId = default(ObjectId));
    }
}
