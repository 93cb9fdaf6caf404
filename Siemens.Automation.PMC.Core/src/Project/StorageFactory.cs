/*
 * Hands out IStorage instances, either from a default delegate or, by storage id, from an optional
 * keyed source given to the constructor.
 */
using System;

namespace Siemens.Automation.PMC.Core.Project
{
    public class StorageFactory : IStorageFactory
    {
        private readonly Func<IStorage> _defaultStorageFactory;
        private readonly IKeyed<ProjectStorageId, IStorage> _storageFactory;

        public StorageFactory(Func<IStorage> defaultStorageFactory, IKeyed<ProjectStorageId, IStorage>? storageFactory = null)
        {
            _defaultStorageFactory = defaultStorageFactory;
            _storageFactory = storageFactory;
        }

        IStorage IStorageFactory.Create() => _defaultStorageFactory();
        
        /// <summary>
        /// Without a keyed source every id yields the default storage; with one, whatever its
        /// indexer returns for the id is passed back as is.
        /// </summary>
        IStorage IStorageFactory.Create(ProjectStorageId storageTypeId) 
            => _storageFactory is null ? _defaultStorageFactory() : _storageFactory[storageTypeId];
    }
}
