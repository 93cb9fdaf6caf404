using System;
using System.Linq;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.Sentron3VA.ParameterSet
{
    /// <summary>
    /// Groups the data point overrides for one device variant and resolves them by mnemonic.
    /// </summary>
    public class Sentron3VADefaultVariant
    {
        /// <summary>
        ///     Gets or sets all <see cref="Sentron3VADataPointVariant" /> overriding default values for the given
        ///     <see cref="BreakerDevice" />.
        /// </summary>
        public Sentron3VADataPointVariant[] DataPointVariants
        {
            get;
            set;
        }

        /// <summary>
        /// Returns null when no variant matches; DataPointVariants must be set and every Item
        /// non-null, or the lookup throws.
        /// </summary>
        public Sentron3VADataPointVariant GetDataPointVariant(string mnemonic)
        {
            string m = mnemonic;
            // "_M..TS_Link" matches both the _MINTS_Link and _MAXTS_Link suffixes, so both map to
            // the same base mnemonic.
            if (m.EndsWith("_MINTS_Link") || m.EndsWith("_MAXTS_Link"))
            {
                // Return min and max values for the "actual" setting instead of for the threshold setting value
                m = m.RegexReplace("_M..TS_Link", "");
            }

            // First match wins if two variants override the same mnemonic.
            return DataPointVariants.FirstOrDefault(x => (x.Item.Mnemonic == m));
        }
    }

}
