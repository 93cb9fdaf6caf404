/*
 * Base for project items that hold one parameter set, giving lazy, load-once access to its
 * properties, channels, commands, data points and widgets. Every collection waits on the shared
 * parameter set task. Properties are created and filled from storage first, because the channel,
 * command, data point and widget getters await GetPropertiesAsync before building their own
 * collections. Each collection is published with Interlocked.CompareExchange against null, so
 * concurrent first calls keep the first stored instance. The synchronous interface properties
 * block on the async getters, and LoadAsync loads properties and then widgets after the base item
 * has loaded.
 */
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.ParameterSet.TagExpressions;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.Project
{
    /// <summary>
    /// A parameter set container is the representation of a single parameter set in the project.
    /// </summary>
    public abstract class ParameterSetContainer
         : ProjectItem, IParameterSetContainer
    {
        #region Private

        /// <summary>
        /// Supplied by the derived class and awaited by each lazy getter, so a faulted task
        /// rethrows in each of them.
        /// </summary>
        private readonly Task<ParameterSet.ParameterSet> _parameterSet;

        private ParameterSetItemInstances? _channels;
        private ParameterSetItemInstances? _commands;
        /// <summary>
        /// Holds a composite of channels and properties rather than its own item list.
        /// </summary>
        private IParameterSetItemInstances _dataPoints;
        private ParameterSetItemInstances? _properties;
        private WidgetInstances? _widgets;

        /// <summary>
        /// Shared cache for both GetVersionAsync and GetComponentVersionAsync.
        /// </summary>
        private Version? _version;

        private IExpressionValueProvider? _expressionValueProvider;

        private readonly Tags _tags;
        private readonly Tags _readOnlyTags;

        #endregion Private

        /// <summary>
        /// Expression value provider, available for a derived class to override.
        /// </summary>
        protected virtual IExpressionValueProvider ExpressionValueProvider
        {
            get
            {
                // Created on first use with this container as its source, unless a derived class
                // assigned a provider before.
                return _expressionValueProvider ??= new ExpressionValueProviderParameterSetContainer(this);
            }
            set
            {
                _expressionValueProvider = value;
            }
        }

        #region IParameterSetContainer

        protected ParameterSetContainer(Task<ParameterSet.ParameterSet> parameterSet, IParameterSetContainerStorage? storage, ObjectId objectId)
            : base(storage, objectId)
        {
            _parameterSet = parameterSet;
            // Two tag sets are bound to this container, one for ordinary tags and one for
            // read-only tags; both exist from construction and are never replaced.
            _tags = new Tags(this, Tags.TagsType.Tags);
            _readOnlyTags = new Tags(this, Tags.TagsType.ReadOnlyTags);
        }

        IParameterSetItemInstances IParameterSetContainer.Channels
        {
            get
            {
                // Blocks the caller until the async load finishes; the Commands, DataPoints and
                // Properties properties behave the same way.
                return ((IParameterSetContainer)this).GetChannelsAsync().Result;
            }
        }

        IParameterSetItemInstances IParameterSetContainer.Commands
        {
            get
            {
                return ((IParameterSetContainer)this).GetCommandsAsync().Result;
            }
        }

        IParameterSetItemInstances IParameterSetContainer.DataPoints
        {
            get
            {
                return ((IParameterSetContainer)this).GetDataPointsAsync().Result;
            }
        }

        IParameterSetItemInstances IParameterSetContainer.Properties
        {
            get
            {
                return ((IParameterSetContainer)this).GetPropertiesAsync().Result;
            }
        }

        Tags IParameterSetContainer.Tags
        {
            get
            {
                return _tags;
            }
        }

        Tags IParameterSetContainer.ReadOnlyTags
        {
            get
            {
                return _readOnlyTags;
            }
        }

        IExpressionValueProvider IParameterSetContainer.ExpressionValueProvider
        {
            get
            {
                return ExpressionValueProvider;
            }
        }

        Task<Version> IParameterSetContainer.GetVersionAsync()
        {
            return GetVersionAsync();
        }

        Task<Version> IParameterSetContainer.GetComponentVersionAsync()
        {
            return GetComponentVersionAsync();
        }

        Task<ParameterSet.ParameterSet> IParameterSetContainer.GetParameterSetAsync()
        {
            return _parameterSet;
        }

        async Task<IParameterSetItemInstances> IParameterSetContainer.GetChannelsAsync()
        {
            if (_channels == null)
            {
                // Load properties
                await ((IParameterSetContainer)this).GetPropertiesAsync().ConfigureAwait(false);

                // The field is checked again after the awaits, since another caller may have
                // stored a collection while this one waited.
                var parameterSet = await _parameterSet.ConfigureAwait(false);
                if (_channels == null)
                {
                    var channelsOld = _channels;
                    // channelsOld is null here, so the exchange stores only while the field is
                    // still empty; a losing caller's new instance is dropped, and both callers
                    // return the stored one.
                    Interlocked.CompareExchange(ref _channels, new ParameterSetItemInstances(this, parameterSet, ParameterSetCategory.Channels), channelsOld);
                }
            }

            return _channels;
        }

        async Task<IParameterSetItemInstances> IParameterSetContainer.GetCommandsAsync()
        {
            if (_commands == null)
            {
                // Load properties
                await ((IParameterSetContainer)this).GetPropertiesAsync().ConfigureAwait(false);

                var parameterSet = await _parameterSet.ConfigureAwait(false);
                if (_commands == null)
                {
                    var commandsOld = _commands;
                    Interlocked.CompareExchange(ref _commands, new ParameterSetItemInstances(this, parameterSet, ParameterSetCategory.Commands), commandsOld);
                }
            }

            return _commands;
        }

        async Task<IParameterSetItemInstances> IParameterSetContainer.GetDataPointsAsync()
        {
            if (_dataPoints == null)
            {
                var channels = await ((IParameterSetContainer)this).GetChannelsAsync().ConfigureAwait(false);
                var properties = await ((IParameterSetContainer)this).GetPropertiesAsync().ConfigureAwait(false);
                if (_dataPoints == null)
                {
                    var dataPointsOld = _dataPoints;
                    // Data points combine the channel and property instances; both are awaited
                    // first so the composite wraps loaded collections.
                    Interlocked.CompareExchange(ref _dataPoints, new ParameterSetItemInstancesComposite(channels, properties), dataPointsOld);
                }
            }

            return _dataPoints;
        }

        async Task<IParameterSetItemInstances> IParameterSetContainer.GetPropertiesAsync()
        {
            if (_properties == null)
            {
                var parameterSet = await _parameterSet.ConfigureAwait(false);

                var propertiesOld = _properties;
                if (propertiesOld == null)
                {
                    // The collection is created and filled from storage within the change scope
                    // begun by this.Changes().Begin().
                    await Using.Async(this.Changes().Begin(), async () =>
                    {
                        var properties = new ParameterSetItemInstances(this,
                            parameterSet, ParameterSetCategory.Properties);

                        // Load properties
                        if (Storage is IParameterSetContainerStorage storage)
                        {
                            // Without a container storage, the collection keeps the values its
                            // constructor gave it.
                            await storage.LoadPropertiesAsync(this, properties).ConfigureAwait(false);
                        }

                        // Published only after the storage load, so callers that find a non-null
                        // field get filled values, though OnLoadPropertiesAsync may still be
                        // running.
                        Interlocked.CompareExchange(ref _properties, properties, propertiesOld);
                        // Passes the stored field rather than the local, so when two loads overlap
                        // the hook gets the instance that was actually kept.
                        await OnLoadPropertiesAsync(_properties).ConfigureAwait(false);
                    });
                }
            }

            return _properties;
        }

        async Task<IWidgetInstances> IParameterSetContainer.GetWidgetsAsync()
        {
            return await GetWidgetsAsync().ConfigureAwait(false);
        }

        async Task IParameterSetContainer.UpdateVariantValuesAsync()
        {
            await UpdateVariantValuesAsync().ConfigureAwait(false);
        }

        #endregion IParameterSetContainer

        #region ParameterSetContainer

        /// <summary>
        /// Returns the version of the current parameterset file (SPA file)
        /// </summary>
        /// <returns></returns>
        protected virtual Task<Version> GetVersionAsync()
        {
            // Defaults to version 1.0 when a derived class does not override.
            return Task.FromResult(_version ??= new Version(1, 0));
        }

        /// <summary>
        /// Returns the version of the parameterset component
        /// </summary>
        /// <returns></returns>
        protected virtual Task<Version> GetComponentVersionAsync()
        {
            // Reads and fills the same _version field, so it returns the same 1.0 instance as
            // GetVersionAsync unless overridden.
            return Task.FromResult(_version ??= new Version(1, 0));
        }

        protected virtual async Task<IWidgetInstances> GetWidgetsAsync()
        {
            return await GetWidgetsAsync(null).ConfigureAwait(false);
        }

        /// <summary>
        /// customWidgetTree is passed to WidgetInstances next to the parameter set's widget tree
        /// and default view tree; it only matters on the first call, because later calls return the
        /// cached collection.
        /// </summary>
        protected async Task<IWidgetInstances> GetWidgetsAsync(ParameterSetItemTree? customWidgetTree)
        {
            if (_widgets == null)
            {
                // Load properties
                await ((IParameterSetContainer)this).GetPropertiesAsync().ConfigureAwait(false);

                var parameterSet = await _parameterSet.ConfigureAwait(false);

                var widgetsOld = _widgets;
                if (widgetsOld == null)
                {
                    var widgets = new WidgetInstances(this,
                        parameterSet.WidgetTree, customWidgetTree,
                        parameterSet.DefaultWidgetViewTree);

                    // Load widgets
                    if (Storage is IParameterSetContainerStorage storage)
                    {
                        await storage.LoadWidgetsAsync(this, widgets).ConfigureAwait(false);
                    }
                    else
                    {
                        // Without a container storage, widgets start from their defaults.
                        await ((IWidgetInstances)widgets).ResetToDefaultsAsync().ConfigureAwait(false);
                    }

                    Interlocked.CompareExchange(ref _widgets, widgets, widgetsOld);
                }
            }

            return _widgets;
        }

        protected override async Task LoadAsync()
        {
            // Properties are loaded before widgets, the same order the widget getter enforces on
            // its own.
            await base.LoadAsync().ConfigureAwait(false);

            // Load parameterset in case we are newly created
            var container = (IParameterSetContainer)this;
            await container.GetPropertiesAsync().ConfigureAwait(false);
            await container.GetWidgetsAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Called when the properties are loaded from the storage.
        /// </summary>
        /// <param name="properties"></param>
        /// <returns></returns>
        protected virtual Task OnLoadPropertiesAsync(IParameterSetItemInstances properties)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Called when the variant values should be updated.
        /// </summary>
        protected virtual Task UpdateVariantValuesAsync()
        {
            return Task.CompletedTask;
        }
        #endregion ParameterSetContainer
    }
}
