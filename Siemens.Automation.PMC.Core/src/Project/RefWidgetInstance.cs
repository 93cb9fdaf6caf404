/*
 * Widget instance that carries an ObjectId reference to another item, persisted alongside the base
 * widget properties as a name/value pair. GetContainerAsync resolves the referenced parameter-set
 * container, falling back to the widget's own container when no reference is set.
 */
using System.Collections.Generic;
using System.Reactive;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
    public class RefWidgetInstance : WidgetInstance, IRefWidget
    {
        private ObjectId _refObjectId;

        public RefWidgetInstance(IParameterSetItemInstances instances, Widget item) : base(instances, item)
        {
        }

        protected override IEnumerable<(string Name, string Value)> GetProperties()
        {
            IRefWidget refWidget = this;
            // Appends RefObjectId as a string; SetPropertyAsync parses the same name back, so the
            // two must stay in step.
            return base.GetProperties().ConcatElement((nameof(refWidget.RefObjectId), refWidget.RefObjectId.ToString()));
        }

        protected override async Task SetPropertyAsync((string Name, string Value) property)
        {
            await base.SetPropertyAsync(property).ConfigureAwait(false);
            IRefWidget refWidget = this;
            switch (property.Name)
            {
                case nameof(refWidget.RefObjectId):
                    // Other property names are left to the base implementation.
                    refWidget.RefObjectId = ObjectId.Parse(property.Value);
                    break;
            }
        }

        ObjectId IRefWidget.RefObjectId
        {
            get => _refObjectId;
            set
            {
                // Marks the widget modified only when the id actually changes.
                if (_refObjectId != value)
                {
                    _refObjectId = value;
                    SetModified();
                }
            }
        }


        protected async Task<IParameterSetContainer> GetContainerAsync()
        {
            IRefWidget refWidget = this;
            var objectId = refWidget.RefObjectId;
            // An empty reference points to the own container, but only if the widget's TypeId
            // matches it; otherwise null is returned.
            if (objectId.IsEmpty)
            {
                if (((IWidget)refWidget).TypeId != Instances.Container.TypeId)
                {
                    return null;
                }
                objectId = Instances.Container.ObjectId;
            }
            // Null when the id is not in the container's project or the item is not a
            // parameter-set container.
            return await Instances.Container.Project.Items.GetAsync<IParameterSetContainer>(objectId).ConfigureAwait(false);
        }
    }
}
