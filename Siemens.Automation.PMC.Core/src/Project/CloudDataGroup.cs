/*
 * A named group of cloud data points sampled at one period. It owns its point list and forwards
 * modification notices to its parent collection, which passes them on to CloudData.
 */
using System;

namespace Siemens.Automation.PMC.Core.Project
{
    public class CloudDataGroup
    {
        public CloudDataGroups Parent { get; set; }

        public string Name { get; set; }

        public TimeSpan SamplingPeriod { get; set; }

        public CloudDataPoints DataPoints { get; set; }

        internal CloudDataGroup(CloudDataGroups parent, string name, TimeSpan samplingPeriod)
        {
            Parent = parent;
            Name = name;
            SamplingPeriod = samplingPeriod;
            DataPoints = new CloudDataPoints(this);
        }

        public void SetModified() => Parent?.SetModified();
    }
}
