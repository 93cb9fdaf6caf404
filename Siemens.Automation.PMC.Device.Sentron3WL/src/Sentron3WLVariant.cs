/*
 * Holds one ETU type's variant with its firmware bounds and data point variants, as read by Load.
 */
#region Using

using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

#endregion

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    [DebuggerDisplay("EtuType={EtuType}")]
    public class Sentron3WLVariant
    {
        public string EtuType { get; set; }

        public string FirmwareVersionTripUnitSoftGreaterOrEqual { get; set; }

        public string FirmwareVersionTripUnitSoftLess { get; set; }

        public List<Sentron3WLDataPointVariant> DataPointVariants { get; set; }

        /// <summary>
        /// Returns the first entry with that exact name, or null when none matches.
        /// </summary>
        public Sentron3WLDataPointVariant GetDataPointVariant(string name)
        {
            return DataPointVariants.FirstOrDefault(x => x.Name == name);
        }
    }
}
