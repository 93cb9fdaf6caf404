/*
 * Editable widget instances grouped into named widget views. Widgets are added, inserted,
 * rearranged and removed by view name, and widgets are removed by widget name.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
    public interface IWidgetInstances : IParameterSetItemInstancesEdit
    {
        IParameterSetItemTrees Trees { get; }

        IWidgetView AddWidgetView(string name);

        bool RearrangeWidgetViews<T>(IEnumerable<T> rearrangeList, Func<IWidgetView, T, bool> equalsPredicate);
        bool RemoveWidgetView(string name);

        /// <summary>
        /// AddWidgetAsync and InsertWidgetAsync differ by the position argument; name defaults to
        /// null in both.
        /// </summary>
        Task<IWidget> AddWidgetAsync(string widgetViewName, TypeId typeId, string typeName, string name = null);
        Task<IWidget> InsertWidgetAsync(string widgetViewName, int position, TypeId typeId, string typeName,string name = null);

        /// <summary>
        /// The rearrange and remove methods return bool. Rearranging compares entries through
        /// equalsPredicate, so T may be any key type.
        /// </summary>
        bool RearrangeWidgets<T>(string widgetViewName, IEnumerable<T> rearrangeList, Func<IWidget, T, bool> equalsPredicate);

        bool RemoveWidget(string widgetViewName, string name);

        void Clear();
        Task ResetToDefaultsAsync();
        void SetModified();
    }
}
