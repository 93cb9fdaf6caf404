/*
 * Mutable settings for a save: target storage, optional parameter, progress sink and cancellation
 * token. Token starts as None, and ExcludeItems is created on first access as a hash set, so
 * duplicate ids collapse and the same collection is returned each time.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Siemens.Automation.PMC.Core.Project
{
    public class SaveOptions : ISaveOptions
    {
        private HashSet<ObjectId> _excludeItems;

        public SaveOptions()
        {
            Token = CancellationToken.None;
        }

        public ProjectStorageId StorageId { get; set; }
        public object Parameter { get; set; }
        public bool IsKeepOpen { get; set; }
        public IProgress<ExecuteProgress> Progress { get; set; }
        public CancellationToken Token { get; set; }

        public ICollection<ObjectId> ExcludeItems => _excludeItems ?? (_excludeItems = new HashSet<ObjectId>());
    }
}
