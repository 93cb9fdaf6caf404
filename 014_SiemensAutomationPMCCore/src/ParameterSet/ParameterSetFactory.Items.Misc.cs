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
using Siemens.Automation.PMC.Core.Effigy;
using Siemens.Automation.PMC.Core.Environment;
using Siemens.Automation.PMC.Core.Environment.sr_Environment;
using Siemens.Automation.PMC.Core.General.Extensions;
using Siemens.Automation.PMC.Core.Legacy;
using Siemens.Automation.PMC.Core.Licensing;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.Persistance;
using Siemens.Automation.PMC.Core.Persistance.SaveChanges;
using Siemens.Automation.PMC.Core.Persistance.SaveChanges.Channels;
using Siemens.Automation.PMC.Core.Persistance.SaveChanges.ResetChanges;
using Siemens.Automation.PMC.Core.Persistance.ValidationSteps.ProjectValidation;
using Siemens.Automation.PMC.Core.Persistance.ValidationSteps.ProjectValidation.Compatibility;
using Siemens.Automation.PMC.Core.Persistance.ValidationSteps.ProjectValidation.Configuration;
using Siemens.Automation.PMC.Core.Persistance.ValidationSteps.ProjectValidation.Licensing;
using Siemens.Automation.PMC.Core.Project.CockpitProperties;
using Siemens.Automation.PMC.Core.Project.MasterData.ParameterSet;
using Siemens.Automation.PMC.Core.SNTP;
using Siemens.Automation.PMC.Core.Upgrade;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    // ReSharper disable once InconsistentNaming
    public class Adjust : ParameterSetItem
    {
        /// <summary>
        /// Names the interface this adjustment applies to; it stays null when the XML has no
        /// IfNameRef attribute.
        /// </summary>
        public string IfNameRef { get; set; }
        /// <summary>
        /// The default of 1 leaves values unchanged, so an item that is built without Init still
        /// does no scaling.
        /// </summary>
        public float ScaleFactor { get; set; } = 1;

        protected override ParameterSetItem Init(XElement elementItem, IParameterSetLoadContext context)
        {
            base.Init(elementItem, context);
            IfNameRef = elementItem.GetAttributeValue("IfNameRef");
            // A missing ScaleFactor attribute falls back to 1, which matches the property default.
            ScaleFactor = elementItem.GetAttributeValue<float>("ScaleFactor", 1);
            return this;
        }
    }
}
