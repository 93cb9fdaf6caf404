/*
 * Orders computed data points so that each one comes after the computed points it depends on. It
 * does this with a depth-first walk that appends each point only after its dependencies.
 */
using Siemens.Automation.PMC.Core.Com;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public static class IComputedDataPointExtensions
    {
        public static IEnumerable<IComputedDataPoint> SortByDependencies(this IEnumerable<IComputedDataPoint> pollables)
        {
            List<IComputedDataPoint> sorted = new List<IComputedDataPoint>();
            // Points are tracked by Name, so two points with the same name count as one. A point
            // is marked before its dependencies are walked, so a cycle ends the recursion instead
            // of looping.
            HashSet<string> visited = new HashSet<string>();

            void Visit(IComputedDataPoint pollableTmp)
            {
                if (!visited.Contains(pollableTmp.Name))
                {
                    visited.Add(pollableTmp.Name);

                    // Only dependencies that are computed data points are followed and included.
                    // Other pollables are skipped.
                    foreach (IComputedDataPoint nodeTmp in pollableTmp.GetDependantPollables().OfType<IComputedDataPoint>())
                        Visit(nodeTmp);

                    // For example, if A depends on B, visiting A appends B first and then A.
                    sorted.Add(pollableTmp);
                }
            };

            foreach (IComputedDataPoint pollable in pollables)
                Visit(pollable);

            return sorted;
        }
    }
}
