/*
 * List of the cloud data points in one group, with no two points sharing a name. Points added by
 * name are resolved through the group's parent collection to CloudData's data points, and each
 * actual addition marks the group modified.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Core.Project
{
    public class CloudDataPoints : IEnumerable<CloudDataPoint>
    {
        private readonly CloudDataGroup _group;
        
        private readonly List<CloudDataPoint> _dataPoints = new List<CloudDataPoint>(32);

        public int Count => _dataPoints.Count;

        public CloudDataPoints(CloudDataGroup group)
        {
            _group = group;
        }

        public IEnumerator<CloudDataPoint> GetEnumerator() => _dataPoints.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public CloudDataPoint Add(string name, string id = "")
        {
            // An existing point with this name is returned as is, and its Id is not changed.
            var cloudDataPoint = _dataPoints.FirstOrDefault(x => x.Name == name);
            if (cloudDataPoint == null)
            {
                // Requires the group to belong to a groups collection that belongs to a CloudData;
                // an unknown name throws DataPointNotFoundException.
                var pollable = _group.Parent.Parent.DataPoints.Get<IPollable>(name);
                if (pollable == null)
                    throw new DataPointNotFoundException(name);
                
                cloudDataPoint = new CloudDataPoint(pollable) { Id = id };
                _dataPoints.Add(cloudDataPoint);
                _group.SetModified();
            }
            return cloudDataPoint;
        }
        
        public CloudDataPoint Add(CloudDataPoint cloudDataPoint)
        {
            // When a point with the same name exists, nothing is added and the passed point, not
            // the stored one, is returned.
            if (_dataPoints.All(x => x.Name != cloudDataPoint.Name))
            {
                _dataPoints.Add(cloudDataPoint);
                _group.SetModified();
            }
            return cloudDataPoint;
        }

        public void AddRange(IEnumerable<string> dataPointNames)
        {
            foreach (var dataPoint in dataPointNames)
                Add(dataPoint);
        }

        public void AddRange(IEnumerable<(string id, string name)> dataPointInfo)
        {
            foreach (var c in dataPointInfo)
                Add(c.name, c.id);
        }

        public void AddRange(IEnumerable<CloudDataPoint> cloudDataPoints)
        {
            foreach(var dataPoint in cloudDataPoints)
                Add(dataPoint);
        }
    }
}
