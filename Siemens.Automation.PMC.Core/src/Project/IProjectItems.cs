/*
 * The project's item collection: it enumerates and counts items and adds, removes, moves and looks
 * them up by ObjectId or name. Both AddAsync overloads take an optional parent that defaults to
 * null. Typed lookups restrict T to classes implementing IProjectItem.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
    public interface IProjectItems: IEnumerable<IProjectItem>, IDisposable
    {
        int Count { get; }

        Task<IProjectItem> AddAsync(IProjectItem item, IProjectItem parent = null);
        Task<IProjectItem> AddAsync (TypeId typeId, IDeviceStorage storage, IProjectItem parent = null);
        
        /// <summary>
        /// relationIds is a params array, so a caller may pass none, one or several; the result is
        /// a collection of items.
        /// </summary>
        Task<ICollection<IProjectItem>> RemoveAsync(IEnumerable<IProjectItem> items, params RelationId[] relationIds);

        /// <summary>
        /// Move project items below new parent.
        /// </summary>
        /// <param name="items">Items to move.</param>
        /// <param name="newParent">Add project items below this parent. Pass null for root.</param>
        Task MoveBelowAsync(IEnumerable<IProjectItem> items, IProjectItem newParent);

        /// <summary>
        /// Contains, GetName and IndexOf are synchronous and take an ObjectId, unlike the
        /// asynchronous typed lookups.
        /// </summary>
        bool Contains(ObjectId objectId);
        Task<T> GetAsync<T>(ObjectId targetId) where T: class, IProjectItem;
        Task<T> GetAsync<T>(string name) where T : class, IProjectItem;
        Task<IEnumerable<T>> GetItemsAsync<T>() where T : class, IProjectItem;
        Task<IEnumerable<T>> GetItemsAsync<T>(IEnumerable<ObjectId> objectIds) where T : class, IProjectItem;
        
        string GetName(ObjectId objectId);
        int IndexOf(ObjectId objectId);
    }
}
