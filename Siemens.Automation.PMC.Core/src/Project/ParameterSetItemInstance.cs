/*
 * Wraps a parameter set definition item as an instance owned by an instance collection, keeping
 * its own name and visibility while taking texts, tags, firmware and hidden state from the
 * definition. Create chooses the concrete instance class from the definition's runtime type.
 * Children and the parent are not stored; they are looked up by name in the owning collection on
 * each access, so the tree follows whatever that collection holds.
 */
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.ParameterSet.TagExpressions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;

namespace Siemens.Automation.PMC.Core.Project
{
    /// <summary>
    /// Parameter set item instance.
    /// This servers as a base implementation for all parameterset item instances.
    ///
    /// The class can only be overridden in this assembly.
    /// </summary>
    [DebuggerDisplay("{_name}")]
    public class ParameterSetItemInstance : IParameterSetItem
    {
        private readonly IParameterSetItemInstances? _instances;
        private IParameterSetItem? _parent;
        /// <summary>
        /// Copied from the definition at construction; renaming through IParameterSetItem.Name
        /// changes only this instance.
        /// </summary>
        private string _name;

        public IParameterSetItemInstances? Instances
        {
            get
            {
                return _instances;
            }
        }

        public ParameterSetItem Item { get; }

        /// <summary>
        /// Type tests run top to bottom and the first match wins, so a class deriving from another
        /// listed class must come before it to get its own instance; unmatched items become a plain
        /// ParameterSetItemInstance, and a null item throws ArgumentNullException.
        /// </summary>
        internal static IParameterSetItem? Create(ParameterSetItem item, IParameterSetItemInstances instances)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            if (item is Category category) return new CategoryInstance(instances, category);
            if (item is Channel channel) return new ChannelInstance(instances, channel);
            if (item is PropertyByte propertyByte) return new PropertyByteInstance(instances, propertyByte);
            if (item is ComputedDataPoint computedDataPoint) return new ComputedDataPointInstance(instances, computedDataPoint);
            if (item is Command command) return new CommandInstance(instances, command);
            if (item is CommandButton commandButton) return new CommandButtonInstance(instances, commandButton);
            if (item is Compound compound) return new CompoundInstance(instances, compound);
            if (item is CompoundElement compoundElement) return new CompoundElementInstance(instances, compoundElement);
            if (item is DeviceProperty deviceProperty) return new DevicePropertyInstance(instances, deviceProperty);
            if (item is Property property) return new PropertyInstance(instances, property);
            if (item is NameProperty nameProperty) return new NamePropertyInstance(instances, nameProperty);
            if (item is Adjust adjust) return new AdjustInstance(instances, adjust);
            if (item is ArchiveChartWidget archiveChartWidget) return new ArchiveChartWidgetInstance(instances, archiveChartWidget);
            if (item is BarChartWidget barChartWidget) return new BarChartWidgetInstance(instances, barChartWidget);
            if (item is CircuitBreakerStateWidget circuitBreakerStateWidget) return new CircuitBreakerStateWidgetInstance(instances, circuitBreakerStateWidget);
            if (item is ConditionMonitoringWidget conditionMonitoringWidget) return new ConditionMonitoringWidgetInstance(instances, conditionMonitoringWidget);
            if (item is DataTableWidget dataTableWidget) return new DataTableWidgetInstance(instances, dataTableWidget);
            if (item is DoughnutWidget doughnutWidget) return new DoughnutWidgetInstance(instances, doughnutWidget);
            if (item is WidgetView widgetView) return new WidgetViewInstance(instances, widgetView);
            if (item is MessagesWidget messagesWidget) return new MessagesWidgetInstance(instances, messagesWidget);
            if (item is Widget widget) return new WidgetInstance(instances, widget);

            return new ParameterSetItemInstance(instances, item);
        }

        /// <summary>
        /// Visibility starts from the definition's Visible value and is then held per instance.
        /// </summary>
        internal ParameterSetItemInstance(IParameterSetItemInstances instances, ParameterSetItem item)
        {
            _instances = instances;
            Item = item;
            _name = item.Name;

            ((IParameterSetItem)this).Visible = Item.Visible;
        }

        public IEnumerator<IParameterSetItem> GetEnumerator()
        {
            // Takes the definition's child names and resolves each through the owning collection's
            // Get.
            return _instances!.Get<IParameterSetItem>(Item.Select(x => x.Name)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #region IParameterSetItem

        string IParameterSetItem.Name
        {
            get { return _name; }
            set { _name = value; }
        }

        bool IParameterSetItem.Hidden
        {
            // An item counts as hidden when its definition is either Hidden or Internal.
            get { return Item.Hidden || Item.Internal; }
        }

        HashSet<Version> IParameterSetItem.SupportedFirmware
        {
            get { return Item.SupportedFirmware; }
        }

        string[]? IParameterSetItem.Tags
        {
            get { return Item.Tags!; }
        }

        TagExpression IParameterSetItem.TagExpression
        {
            get { return TagExpression; }
        }

        public IParameterSetItem? Parent
        {
            get
            {
                // Re-resolved on every access while the definition has a parent, so it reflects
                // the current collection; for a root item the field is never assigned here and
                // null is returned.
                if (Item.Parent != null)
                {
                    _parent = Instances!.Get<IParameterSetItem>(Item.Parent.Name);
                }

                return _parent;
            }
        }

        /// <summary>
        /// Set from Item.Visible in the constructor, then changeable per instance without touching
        /// the definition.
        /// </summary>
        bool IParameterSetItem.Visible { get; set; }

        string IParameterSetItem.GetAbbreviation(CultureInfo culture)
        {
            return Item.GetAbbreviation(culture);
        }

        string IParameterSetItem.GetDescription(CultureInfo culture)
        {
            return Item.GetDescription(culture);
        }

        string IParameterSetItem.GetText(CultureInfo culture)
        {
            return GetText(culture);
        }

        #endregion IParameterSetItem

        protected virtual TagExpression TagExpression
        {
            get
            {
                return Item.TagExpression;
            }
        }

        /// <summary>
        /// Returns rawValue unless an expression is given; otherwise the expression is evaluated
        /// with the container's expression value provider and the result is cast to float. Example:
        /// a null or empty valueExpression gives rawValue unchanged.
        /// </summary>
        protected ExtremeValue GetExtremeValue(ExtremeValue rawValue, string? valueExpression)
        {
            if (valueExpression.IsNotNullOrEmpty())
            {
                return new ExtremeValue((float)ExpressionEvaluator.Evaluate(valueExpression, Instances!.Container!.ExpressionValueProvider));
            }

            return rawValue;
        }

        /// <summary>
        /// Virtual so derived instances can supply their own text; IParameterSetItem.GetText routes
        /// here.
        /// </summary>
        protected virtual string GetText(CultureInfo culture)
        {
            return Item.GetText(culture);
        }
    }
}
