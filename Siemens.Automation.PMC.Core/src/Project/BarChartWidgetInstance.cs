using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
    /// <summary>
    /// Item instance for <see cref="BarChartWidget"/> items.
    /// </summary>
    public class BarChartWidgetInstance : RefWidgetInstance, IDataPointsWidget
    {
        /// <summary>
        /// Constructor for the widget instance.
        /// The instance context is the parent item instance context.
        /// </summary>
        /// <param name="instances">The parent item context</param>
        /// <param name="item">Wrapped item</param>
        public BarChartWidgetInstance(IParameterSetItemInstances instances, BarChartWidget item) 
            : base(instances, item)
        {
        }

        /// <summary>
        /// Returns a new array on every read, so changes to it are not kept.
        /// </summary>
        string[] IDataPointsWidget.DataPointNames => ((BarChartWidget)Widget).DataPointNames.ToArray();
    }
}
