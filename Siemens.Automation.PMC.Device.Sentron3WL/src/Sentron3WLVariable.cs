/*
 * Holds a named variable and its conditional values, filled from Variable elements by Load and
 * read by the expression value provider.
 */
#region Using

using System.Collections.Generic;
using System.Diagnostics;

#endregion

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    [DebuggerDisplay("Name={Name}")]
    public class Sentron3WLVariable
    {
        public string Name { get; set; }

        /// <summary>
        /// Order matters: the provider returns the Content of the first Value whose IfExpression
        /// holds.
        /// </summary>
        public List<Value> Values { get; set; }

        [DebuggerDisplay("IfExpression={IfExpression}, Content={Content}")]
        public class Value
        {
            public string IfExpression { get; set; }
            public double Content { get; set; }
        }
    }
}
