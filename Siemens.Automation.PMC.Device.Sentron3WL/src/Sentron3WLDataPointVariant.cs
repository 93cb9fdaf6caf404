/*
 * Holds one data point's entry from a Variant, filled by Sentron3WLVariants.Load from the n, if,
 * d, l, h, rs, rsd, a and s attributes; the updater reads its condition, expressions and step.
 */
#region Using

using System.Diagnostics;

#endregion

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    [DebuggerDisplay("Name={Name}, If={IfExpression}, D={DefaultExpression}, L={MinExpression}, H={MaxExpression}, RS={RotarySwitchExpressions}")]
    public class Sentron3WLDataPointVariant
    {
        public string Name { get; set; }

        public string IfExpression { get; set; }

        public string DefaultExpression { get; set; }

        public string MinExpression { get; set; }

        public string MaxExpression { get; set; }

        public string[] RotarySwitchExpressions { get; set; }

        public string[] RotarySwitchDisplay { get; set; }

        public string IsActive { get; set; }
        public string Step { get; set; }
    }
}
