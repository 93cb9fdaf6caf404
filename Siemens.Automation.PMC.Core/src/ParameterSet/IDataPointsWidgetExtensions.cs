/*
 * Finds the data points a widget shows. It picks a container, loads that container's data points,
 * and keeps only the named entries that report themselves visible. The container is the referenced
 * device when the widget holds a non-empty reference, or otherwise the widget's own container.
 */
using Siemens.Automation.PMC.Core.Project;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public static class IDataPointsWidgetExtensions
    {
        public static async Task<IEnumerable<T>> GetDataPointsAsync<T>(this IDataPointsWidget widget) where T : class, IParameterSetItem
        {
            IParameterSetContainer container;

            if ((widget is IRefWidget refWidget) && !refWidget.RefObjectId.IsEmpty)
                container = await widget.Instances.Container.Project.Items.GetAsync<IDevice>(refWidget.RefObjectId).ConfigureAwait(false);
            else if (widget.TypeId != widget.Instances.Container.TypeId)
                return new T[] { };
            else
                container = widget.Instances.Container;

            var dataPoints = await container.GetDataPointsAsync().ConfigureAwait(false);

            // Each name is looked up as type T, and then each result is checked for visibility
            // asynchronously.
            return await widget.DataPointNames.Select(x => dataPoints.Get<T>(x)).WhereAsync(async x => await x.IsVisibleAsync().ConfigureAwait(false));
        }
    }
}
