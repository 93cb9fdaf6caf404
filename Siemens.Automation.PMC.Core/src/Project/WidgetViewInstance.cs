/*
 * A widget view holds an ordered list of widgets; WidgetInstances keeps the same widgets in its
 * flat list and calls into this class to keep the two in step. Display text is looked up from the
 * container's parameter set by the view's name.
 */
using System.Collections.Generic;
using System.Globalization;

using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
    public class WidgetViewInstance : ParameterSetItemInstance, IWidgetView
    {
        /// <summary>
        /// An explicit cast, so a view created with any other instances object throws
        /// InvalidCastException on access.
        /// </summary>
        internal IWidgetInstances WidgetInstances { get { return (IWidgetInstances)Instances; } }
        /// <summary>
        /// Not readonly because Rearrange may replace the list through its ref parameter.
        /// </summary>
        private List<IWidget> _widgets = new List<IWidget>();

        internal WidgetViewInstance(IParameterSetItemInstances instances, WidgetView item) : base(instances, item)
        {
        }

        protected override string GetText(CultureInfo culture)
        {
            // With a null culture, a null culture name is passed to GetLanguage.
            return Instances.Container.GetParameterSet().GetText(((IParameterSetItem)this).Name, Languages.Instance.GetLanguage(culture?.Name));
        }

        #region IWidgetView
        /// <summary>
        /// A stored value that GetText does not read.
        /// </summary>
        string IWidgetView.Text { get; set; }

        /// <summary>
        /// Returns the live list, not a copy, so callers see later inserts and removals.
        /// </summary>
        IEnumerable<IWidget> IWidgetView.Widgets => _widgets;

        void IWidgetView.InsertWidget(int position, IWidget widget)
        {
            if (position == -1)
            {
                _widgets.Add(widget);
                return;
            }
            // List.Insert accepts positions 0 to Count; any other value except -1 throws
            // ArgumentOutOfRangeException.
            _widgets.Insert(position, widget);
        }

        void IWidgetView.RemoveWidget(IWidget widget)
        {
            _widgets.Remove(widget);
        }

        bool IWidgetView.Rearrange<T>(IEnumerable<T> rearrangeList, System.Func<IWidget, T, bool> equalsPredicate)
        {
            // The field is passed by ref, so the helper can reorder it in place or swap in a new
            // list.
            return rearrangeList.Rearrange(ref _widgets, equalsPredicate);
        }
        #endregion // IWidgetView
    }
}
