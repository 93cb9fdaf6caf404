/*
 * Declares three widget kinds that differ only in the template name each reports; the two chart
 * widgets derive from DataPointsWidget, and the archive service widget derives directly from
 * Widget.
 */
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
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.Project.MasterData.ParameterSet;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public class ArchiveChartWidget : DataPointsWidget
    {
        /// <summary>
        /// Initialised once per instance and read-only, so the name cannot change after
        /// construction.
        /// </summary>
        public override string TemplateName { get; } = "ArchiveChart";
    }

    public class ArchiveServiceWidget : Widget
    {
        public override string TemplateName { get; } = "ArchiveService";
    }

    public class BarChartWidget : DataPointsWidget
    {
        public override string TemplateName { get; } = "BarChart";
    }
}
