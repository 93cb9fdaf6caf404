/*
 * Mutable per-item state flags. IsModified combines five separate modified flags into one value.
 */
namespace Siemens.Automation.PMC.Core.Project
{
    public class ProjectItemFlags
    {
        public bool IsDeleted { get; set; }
        public bool IsDisposed { get; set; }
        public bool IsLoading { get; set; }

        public bool IsModifiedLinks { get; set; }
        public bool IsModifiedCloudData { get; set; }
        public bool IsModifiedComInterface { get; set; }
        public bool IsModifiedProperties { get; set; }
        public bool IsModifiedWidgets { get; set; }

        public bool IsModified
        {
            // True as soon as any one of the five parts is modified.
            get => IsModifiedCloudData || IsModifiedComInterface || IsModifiedLinks || IsModifiedProperties || IsModifiedWidgets;
            // Writes the same value to all five, so assigning false clears every modified part at
            // once.
            set =>
                IsModifiedProperties = IsModifiedWidgets = IsModifiedLinks = IsModifiedComInterface = IsModifiedCloudData = value;
        }

        public ProjectItemFlags SetIsModified()
        {
            IsModified = true;
            // Returns the same instance so the call can be chained in an initializer.
            return this;
        }
    }
}
