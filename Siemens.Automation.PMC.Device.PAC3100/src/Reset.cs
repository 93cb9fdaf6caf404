/*
 * Device action that resets the part of the device's project data chosen by a category parameter.
 * SetParameterAsync must run before ExecuteAsync. It deserialises and validates the parameter and
 * caches the parsed category, which ExecuteAsync reads to decide whether to queue the
 * widget-layout reset. That step restores the default widgets and saves the project.
 */
using System.Threading.Tasks;
using Newtonsoft.Json;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Device.PAC3100
{
    [DeviceAction("Reset")]
    public class Reset : PAC3100DeviceAction
    {
        static readonly ILog _logger = Log.GetLogger(typeof(Reset));

        Parameter _parameter;

        public Reset(IDeviceActionEnvironment environment) : base(environment)
        { }

        protected override async Task SetParameterAsync(object parameter)
        {
            var p = await GetParameterAsync<Parameter>(parameter).ConfigureAwait(false);
            // Validate throws ArgumentException for an unknown category, so a bad parameter fails
            // here rather than during execution.
            _parameter = p.Validate();
            _logger.Info($"Parameters: {_parameter}");
        }

        protected override Task ExecuteAsync(DeviceActionContext context)
        {
            // Only WidgetLayout queues any work, but the queue is advanced in every case.
            if (_parameter.GetCategory() == CategoryType.WidgetLayout)
            {
                context.Queue.Insert(ExecuteResetWidgetLayoutAsync);
            }
            context.Queue.Continue();
            return Task.CompletedTask;
        }

        async Task ExecuteResetWidgetLayoutAsync(DeviceActionContext context)
        {
            var widgets = await context.Device.GetWidgetsAsync().ConfigureAwait(false);
            await widgets.ResetToDefaultsAsync().ConfigureAwait(false);
            // Saving stores the restored widget defaults in the project before the queue moves on.
            await context.Device.Project.SaveAsync().ConfigureAwait(false);

            context.Queue.Continue();
        }

        public enum CategoryType
        {
            /// <summary>
            /// Unknown category
            /// </summary>
            Unknown = 0,
            /// <summary>
            /// Widget layout
            /// </summary>
            WidgetLayout = 1,
        }

        public class Parameter
        {
            /// <summary>
            /// Set only by Validate; GetCategory returns Unknown until Validate has run.
            /// </summary>
            CategoryType _category;

            /// <summary>
            /// Category <see cref="CategoryType"/>
            /// </summary>
            [JsonProperty(PropertyName = "category")]
            public string Category { get; set; }

            public Parameter() { }

            public override string ToString() => $"cat={Category}";

            public CategoryType GetCategory() => _category;

            public Parameter Validate()
            {
                // The JSON string is converted to the enum by the snake-case converter, for
                // example "widget_layout" to WidgetLayout. A result of Unknown is rejected.
                _category = SnakeCaseStringEnumConverter.GetEnumValue<CategoryType>(Category);
                if (_category == CategoryType.Unknown)
                {
                    throw new System.ArgumentException($"Invalid category='{Category}'");
                }

                return this;
            }
        }
    }
}
