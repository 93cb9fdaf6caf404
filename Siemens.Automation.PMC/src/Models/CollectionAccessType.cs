/*
 * Flags describing how a collection is accessed, from none up to updated content.
 */
using System;

namespace Siemens.Automation.PMC.Models
{
    [Flags]
    public enum CollectionAccessType
    {
        None = 0,
        Read = 1,
        ModifyExistingContent = 2,
        /// <summary>
        /// The value is 6, which includes the ModifyExistingContent bit, so
        /// HasFlag(ModifyExistingContent) is also true for UpdatedContent.
        /// </summary>
        UpdatedContent = ModifyExistingContent | 4
    }
}
