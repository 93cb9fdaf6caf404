/*
 * Builds project items from a type id, a storage and an object id. Device constructors are tried
 * first, then general item constructors, and any other type id becomes an UnknownProjectItem. An
 * empty object id is replaced by a newly created one. When an item and a storage are both present,
 * the item's name and then its links are loaded while IsLoading is set. The second overload first
 * creates a storage from a project storage id and then forwards to the first.
 */
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.Project
{
    public class ProjectItemFactory : IProjectItemFactory
    {
        private readonly IKeyed<TypeId, System.Func<IDeviceStorage, ObjectId, IProjectItem>> _deviceFactory;
        private readonly IKeyed<TypeId, System.Func<IProjectItemStorage, ObjectId, IProjectItem>> _projectItemFactory;
        private readonly IProjectItemStorageFactory _projectItemStorageFactory;

        public ProjectItemFactory(
            IKeyed<TypeId, System.Func<IDeviceStorage, ObjectId, IProjectItem>> deviceFactory,
            IKeyed<TypeId, System.Func<IProjectItemStorage, ObjectId, IProjectItem>> projectItemFactory,
            IProjectItemStorageFactory projectItemStorageFactory)
        {
            _deviceFactory = deviceFactory;
            _projectItemFactory = projectItemFactory;
            _projectItemStorageFactory = projectItemStorageFactory;
        }

        async Task<IProjectItem> IProjectItemFactory.CreateAsync(TypeId typeId, IProjectItemStorage storage, ObjectId objectId)
        {
            // ObjectId.Empty means the caller wants a new id.
            var _objectId = objectId == ObjectId.Empty ? ObjectId.Create() : objectId;

            IProjectItem item;
            if (_deviceFactory.TryGetValue(typeId, out var deviceFunc))
            {
                // The storage is cast with 'as', so a storage that is not an IDeviceStorage
                // reaches the device constructor as null.
                item = deviceFunc(storage as IDeviceStorage, _objectId);
            }
            else if (_projectItemFactory.TryGetValue(typeId, out var func))
            {
                item = func(storage, _objectId);
            }
            else
            {
                item = new UnknownProjectItem(storage, typeId, _objectId);
            }

            // A constructor delegate may return null; that null is returned without any loading.
            if (item != null && storage != null)
            {
                item.Flags.IsLoading = true;
                try
                {
                    await storage.LoadNameAsync(item).ConfigureAwait(false);
                    await storage.LoadLinksAsync(item).ConfigureAwait(false);
                }
                finally
                {
                    // Cleared in finally, so a failing load does not leave the item marked as
                    // loading.
                    item.Flags.IsLoading = false;
                }
            }

            return item;
        }

        Task<IProjectItem> IProjectItemFactory.CreateAsync(TypeId typeId, ProjectStorageId projectStorageId, ObjectId objectId) =>
            ((IProjectItemFactory)this).CreateAsync(typeId, _projectItemStorageFactory.Create(projectStorageId), objectId);
    }
}
