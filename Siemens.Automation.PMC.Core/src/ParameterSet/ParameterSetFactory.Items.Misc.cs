/*
 * Holds the Adjust parameter-set item, which runs the shared base initialisation and then reads a
 * reference name and a scale factor from its XML element.
 */
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using System.Security;
using System.Xml.Linq;
using NodaTime;
using NodaTime.Text;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.Project.MasterData.ParameterSet;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    // ReSharper disable once InconsistentNaming
    public class Adjust : ParameterSetItem
    {
        public string IfNameRef { get; set; }
        /// <summary>
        /// Stays 1 until Init runs, and Init also passes 1 as the fallback for the ScaleFactor
        /// attribute.
        /// </summary>
        public float ScaleFactor { get; set; } = 1;

        protected override ParameterSetItem Init(XElement elementItem, IParameterSetLoadContext context)
        {
            base.Init(elementItem, context);
            IfNameRef = elementItem.GetAttributeValue("IfNameRef");
            ScaleFactor = elementItem.GetAttributeValue<float>("ScaleFactor", 1);
            return this;
        }
    }
}
