/*
 * Options for a save: target storage id, a parameter, a keep-open flag, progress, a cancellation
 * token and a get-only collection of object ids to exclude.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Siemens.Automation.PMC.Core.Project
{
    public interface ISaveOptions
    {
        ProjectStorageId StorageId { get; set; }
        object Parameter { get; set; }
        bool IsKeepOpen { get; set; }
        IProgress<ExecuteProgress> Progress { get; set; }
        CancellationToken Token { get; set; }
        ICollection<ObjectId> ExcludeItems { get; }
    }
}
