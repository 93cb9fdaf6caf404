using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using System.Security;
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
    /// <summary>
    /// This widget works on data points. The template name is the only thing that tells it apart
    /// from the other chart widgets.
    /// </summary>
    public class ArchiveChartWidget : DataPointsWidget
    {
        /// <summary>
        /// Templates are matched by this exact string, so renaming it breaks the link to the
        /// template.
        /// </summary>
        public override string TemplateName { get; } = "ArchiveChart";
    }

    /// <summary>
    /// This derives from Widget, not DataPointsWidget, so it carries no data point selection.
    /// </summary>
    public class ArchiveServiceWidget : Widget
    {
        public override string TemplateName { get; } = "ArchiveService";
    }

    /// <summary>
    /// This widget differs from ArchiveChartWidget only in its template name.
    /// </summary>
    public class BarChartWidget : DataPointsWidget
    {
        public override string TemplateName { get; } = "BarChart";
    }
}
