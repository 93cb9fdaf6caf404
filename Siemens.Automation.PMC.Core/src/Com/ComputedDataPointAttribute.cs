/*
 * Attribute carrying one settable string, DataPointName, set unchanged from its constructor
 * argument.
 */
using System;

namespace Siemens.Automation.PMC.Core.Com {


    public class ComputedDataPointAttribute : Attribute {

        public string DataPointName { get; set; }
        public ComputedDataPointAttribute(string dataPointName) {
            DataPointName = dataPointName;
        }
    }
}
