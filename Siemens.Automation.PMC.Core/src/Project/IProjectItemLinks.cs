/*
 * Manages an item's relations to other items by ObjectId and RelationId, with parent, child,
 * descendant and gateway queries.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.Project
{
    public interface IProjectItemLinks
    {
        ObjectId Parent { get; }
        /// <summary>
        /// AddUni and RemoveUni are synchronous and take only an ObjectId, while AddAsync can also
        /// take the target item itself.
        /// </summary>
        void AddUni(ObjectId targetObjectId, RelationId relationId);
        Task AddAsync(IProjectItem targetItem, RelationId relationId);
        Task AddAsync(ObjectId targetObjectId, RelationId relationId);
        void RemoveUni(ObjectId targetObjectId, RelationId relationId);
        Task RemoveAsync(ObjectId targetObjectId, RelationId relationId);

        Task<IProjectItem> GetParentAsync();
        Task<IDevice> GetGatewayParentAsync();
        /// <summary>
        /// The Links methods return ProjectItemLink records synchronously, while the typed queries
        /// resolve items asynchronously.
        /// </summary>
        IEnumerable<ProjectItemLink> GetLinks();
        IEnumerable<ProjectItemLink> GetChildLinks();
        /// <summary>
        /// Typed queries restrict T to classes implementing IProjectItem.
        /// </summary>
        Task<IEnumerable<T>> GetChildrenAsync<T>() where T: class, IProjectItem;
        Task<IEnumerable<T>> GetDescendantsAsync<T>() where T : class, IProjectItem;
        IEnumerable<ProjectItemLink> GetGatewayChildLinks();
        Task<IEnumerable<T>> GetGatewayChildrenAsync<T>() where T : class, IProjectItem;
        Task<IEnumerable<T>> GetSelfAndDescendantsAsync<T>() where T : class, IProjectItem;
    }
}
