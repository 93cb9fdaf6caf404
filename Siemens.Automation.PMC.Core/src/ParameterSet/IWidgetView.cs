/*
 * A parameter-set item holding widgets, with insertion at a position and removal of a given
 * widget.
 */
using System;
using System.Collections.Generic;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public interface IWidgetView: IParameterSetItem
    {
        string Text { get; set; }
        IEnumerable<IWidget> Widgets { get; }
        void InsertWidget(int position, IWidget widget);
        void RemoveWidget(IWidget widget);
        /// <summary>
        /// equalsPredicate compares a widget with an entry of rearrangeList, so the list can hold
        /// any key type T rather than widgets.
        /// </summary>
        bool Rearrange<T>(IEnumerable<T> rearrangeList, Func<IWidget, T, bool> equalsPredicate);
    }
}
