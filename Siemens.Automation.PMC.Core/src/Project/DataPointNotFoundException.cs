using System;

namespace Siemens.Automation.PMC.Core.Project
{
    /// <summary>
    /// A data point was asked for by a name the device does not have.
    /// </summary>
    public class DataPointNotFoundException : Exception
    {
        public string DataPointName { get; }

        public DataPointNotFoundException(string dataPointName) : base($"Data point '{dataPointName}' not found")
        {
            DataPointName = dataPointName;
        }
    }
}
