/*
 * Abstract base for project items that holds an item's identity (object id, name, flags) and loads
 * its name and links lazily from an optional storage. New items start with every modified flag
 * set, so they are saved. The name is loaded on first read and falls back to a generated text.
 * Links are built on the first GetLinksAsync call. Id changes, moves and removals are passed to
 * the owning project's item collection, so Project must be assigned before the first two are
 * called.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Logging;

namespace Siemens.Automation.PMC.Core.Project
{
    public abstract class ProjectItem : IProjectItem, IProjectItemInternal
    {
        public const int MaxNameLength = 256;

        /// <summary>
        /// The same instance is handed out through IProjectItem.Flags, so the factory and the links
        /// object set flags on it directly.
        /// </summary>
        private readonly ProjectItemFlags _flags;
        private readonly IProjectItemStorage _storage;
        /// <summary>
        /// Null until the first GetLinksAsync call.
        /// </summary>
        private IProjectItemLinks _projectItemLinks;
        private ObjectId _objectId;
        /// <summary>
        /// Null means not loaded yet; the Name getter fills it on first read.
        /// </summary>
        private string _name;

        protected abstract TypeId GetTypeId();

        protected IProjectItemStorage Storage => _storage;

        /// <summary>
        /// Storage may be null; the name and links are then never loaded from it.
        /// </summary>
        protected ProjectItem(IProjectItemStorage storage, ObjectId objectId)
        {
            // Set item modified on creation to do a save
            _flags = new ProjectItemFlags().SetIsModified();

            _storage = storage;
            _objectId = objectId;
        }

        public void Dispose() => Dispose(true);

        protected virtual void Dispose(bool disposing)
        {
            // The only effect here is to mark the item disposed; the disposing argument is not
            // read.
            _flags.IsDisposed = true;
        }

        public override string ToString() => $@"{GetTypeId().GetDefaultTextAsync().Result}: '{_name}', {_objectId}";

        public Task DisposeAsync()
        {
            // Disposal runs synchronously, so an already completed task is returned.
            Dispose(true);
            return Task.CompletedTask;
        }

        object IServiceProvider.GetService(Type serviceType) => GetService(serviceType);

        string IProjectItem.Name
        {
            get
            {
                if (_name == null)
                {
                    // Blocks on the asynchronous load; it is skipped when there is no storage.
                    _storage?.LoadNameAsync(this).Wait();
                    // if name still unknown
                    if (_name == null)
                    {
                        // The fallback of type default text plus object id is cached, so storage
                        // is not asked again on later reads.
                        _name = $@"{GetTypeId().GetDefaultTextAsync().Result} {_objectId}";
                    }
                }

                return _name.ToNotNull();
            }
            set => _name = value;
        }

        TypeId IProjectItem.TypeId => GetTypeId();

        ObjectId IProjectItem.ObjectId => _objectId;

        IProject IProjectItem.Project { get; set; }

        ProjectItemFlags IProjectItem.Flags => _flags;

        async Task IProjectItem.ChangeObjectIdAsync(ObjectId objectId)
        {
            // The item collection is called rather than writing _objectId here; the internal
            // setter below is the only other write path.
            await ((IProjectItemsInternal)((IProjectItem)this).Project.Items).ChangeObjectIdAsync(this, objectId).ConfigureAwait(false);
        }

        async Task<IProjectItemLinks> IProjectItem.GetLinksAsync()
        {
            if (_projectItemLinks == null)
            {
                // Assigned before loading, so a reentrant GetLinksAsync call made during
                // LoadLinksAsync gets this same instance instead of starting another load.
                _projectItemLinks = new ProjectItemLinks(this);

                if (_storage != null)
                {
                    _flags.IsLoading = true;
                    try
                    {
                        await _storage.LoadLinksAsync(this).ConfigureAwait(false);

                    }
                    finally
                    {
                        // Cleared even if the load throws; the links object stays cached and is
                        // not loaded again.
                        _flags.IsLoading = false;
                    }
                }
            }

            return _projectItemLinks;
        }

        async Task IProjectItem.MoveBelowAsync(IProjectItem newParent)
        {
            await ((IProjectItem)this).Project.Items.MoveBelowAsync(this, newParent).ConfigureAwait(false);
        }

        async Task<System.Collections.Generic.ICollection<IProjectItem>> IProjectItem.RemoveAsync()
        {
            var targetProject = ((IProjectItem)this).Project;

            if (targetProject != null)
            {
                return await targetProject.Items.RemoveAsync(this).ConfigureAwait(false);
            }

            // An item without a project has nothing to remove, so an empty collection is returned.
            return Array.Empty<IProjectItem>();
        }

        ObjectId IProjectItemInternal.ObjectId
        {
            set => _objectId = value;
        }

        async Task IProjectItemInternal.LoadAsync()
        {
            await LoadAsync();
        }

        /// <summary>
        /// Matches interfaces only, by exact type: GetService(typeof(IProjectItem)) returns this,
        /// while asking for a class such as ProjectItem returns null.
        /// </summary>
        protected virtual object GetService(Type serviceType) =>
            GetType().GetTypeInfo().ImplementedInterfaces.Any(x => x == serviceType)
                ? this
                : null;

        protected virtual async Task LoadAsync()
        {
            await ((IProjectItem)this).GetLinksAsync().ConfigureAwait(false);
        }
    }
}
