/*
 * Ordered collection of the cloud data groups that belong to one CloudData; adding or clearing
 * groups marks that CloudData as modified when Parent is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Siemens.Automation.PMC.Core.Project
{
    public class CloudDataGroups : IEnumerable<CloudDataGroup>
    {
        
        private readonly List<CloudDataGroup> _groups = new List<CloudDataGroup>();
        
        public int Count => _groups.Count;

        public CloudData Parent { get; set; }
            
        public IEnumerator<CloudDataGroup> GetEnumerator() => _groups.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        
        public CloudDataGroup Add(string name, TimeSpan samplingPeriod)
        {
            var cloudDataGroup = new CloudDataGroup(this, name, samplingPeriod);
            _groups.Add(cloudDataGroup);
            SetModified();
            return cloudDataGroup;
        }

        /// <summary>
        /// Reassigns each group's Parent to this collection and marks the CloudData modified once,
        /// even when the input is empty.
        /// </summary>
        public void AddRange(IEnumerable<CloudDataGroup> cloudDataGroups)
        {
            foreach (var cloudDataGroup in cloudDataGroups)
            {
                cloudDataGroup.Parent = this;
                _groups.Add(cloudDataGroup);
            }
            
            SetModified();
        }

        public bool Clear()
        {
            // Returns false without marking modified when there is nothing to remove; CloudData's
            // Clear passes this result on.
            if (Count == 0) return false;
            _groups.Clear();
            SetModified();
            return true;
        }

        public void SetModified()
        {
            // Without a parent the change is not recorded anywhere.
            if (Parent != null)
                Parent.IsModified = true;
        }
    }
}
