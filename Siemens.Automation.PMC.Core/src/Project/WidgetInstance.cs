/*
 * Runtime instance of a parameter-set widget that exposes template data through IWidget and keeps
 * its own column span. Changing the span marks the owning widget collection modified. Properties
 * round-trip as name/value strings: GetProperties writes ColSpan as its integer, and
 * SetPropertiesAsync applies each pair in order through an overridable handler.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
    public class WidgetInstance : ParameterSetItemInstance, IWidget
    {
        private ColSpan _colSpan;

        internal ParameterSet.Widget Widget => (ParameterSet.Widget)Item;
        
        internal IWidgetInstances WidgetInstances => (IWidgetInstances)Instances;

        TypeId IWidget.TypeId { get; set; }

        /// <summary>
        /// The starting span is copied from the widget definition through the IWidget setter, so
        /// the collection is marked modified when it differs from the field's default value.
        /// </summary>
        public WidgetInstance(IParameterSetItemInstances instances, ParameterSet.Widget item) : base(instances, item)
        {
            ((IWidget)this).ColSpan = Widget.ColSpan;
        }
        
        string IWidget.TemplateName => Widget.TemplateName;

        string IWidget.TemplateInstanceName => Widget.Name;

        ColSpan IWidget.ColSpan
        {
            get => _colSpan;
            set
            {
                // Setting the same value is a no-op, so SetModified fires only on real changes.
                if (_colSpan != value)
                {
                    _colSpan = value;
                    SetModified();
                }
            }
        }

        ColSpan IWidget.MinColSpan => Widget.MinColSpan;

        string IWidget.Icon => Widget.Icon;

        Task IWidget.InitAsync() => InitAsync();

        IEnumerable<(string Name, string Value)> IWidget.GetProperties() => GetProperties();

        async Task IWidget.SetPropertiesAsync(IEnumerable<(string Name, string Value)> properties)
        {
            foreach (var property in properties)
            {
                await SetPropertyAsync(property).ConfigureAwait(false);
            }
        }

        protected virtual Task InitAsync() => Task.CompletedTask;

        protected virtual IEnumerable<(string Name, string Value)> GetProperties()
        {
            IWidget widget = this;
            // Written as the enum's integer value, the form SetPropertyAsync parses back.
            yield return (nameof(IWidget.ColSpan), ((int)widget.ColSpan).ToString());
        }

        protected virtual Task SetPropertyAsync((string Name, string Value) property)
        {
            IWidget widget = this;
            switch (property.Name)
            {
                case nameof(IWidget.ColSpan):
                    // Parsed values not defined in ColSpan throw ArgumentException before the
                    // setter runs; property names other than ColSpan are ignored.
                    var value = property.Value.Parse<ColSpan>(true);
                    if (!System.Enum.IsDefined(typeof(ColSpan), value))
                    {
                        throw new System.ArgumentException(System.String.Format("Invalid column value '{0}'", value), nameof(IWidget.ColSpan));
                    }
                    widget.ColSpan = value;
                    break;
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Does nothing when there is no collection to notify.
        /// </summary>
        protected void SetModified() => WidgetInstances?.SetModified();
    }
}
