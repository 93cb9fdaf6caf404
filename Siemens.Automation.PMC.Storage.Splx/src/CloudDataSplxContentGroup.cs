/*
 * Holds one cloud data group: a sampling period, a name and a list of id and name pairs for data
 * points. It is built either from a stored Group element or from a core CloudDataGroup, and GetXml
 * writes it back in the same attribute layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Storage.Splx
{
    public class CloudDataSplxContentGroup
    {
        public TimeSpan SamplingPeriod { get; set; }
        public string Name { get; set; }
        public List<(string id, string name)> DataPoints { get; set; }

        public CloudDataSplxContentGroup(XElement entry)
        {
            // A missing samplingPeriod attribute falls back to 1, so the period is one second.
            SamplingPeriod = TimeSpan.FromSeconds(entry.GetAttributeValue("samplingPeriod", 1));
            Name = entry.GetAttributeValue("name", "group");
            // Data points whose name is empty are dropped; an empty id is kept.
            DataPoints = entry.GetElements("DataPoint")
                .Select(x => (x.GetAttributeValue("id", ""), x.GetAttributeValue("name", "")))
                .Where(x => x.Item2.IsNotNullOrEmpty())
                .ToList();
        }

        public CloudDataSplxContentGroup(CloudDataGroup group)
        {
            SamplingPeriod = group.SamplingPeriod;
            Name = group.Name;
            DataPoints = group.DataPoints.Select(x => (x.Id, x.Name)).ToList();
        }

        public XElement GetXml()
        {
            return new XElement("Group",
                new XAttribute("samplingPeriod", (int)SamplingPeriod.TotalSeconds),
                new XAttribute("name", Name),
                DataPoints.Select(x => new XElement("DataPoint",
                    new XAttribute("id", x.id),
                    new XAttribute("name", x.name)
                ))
            );
        }
    }
}
