/*
 * Resets a part of a device's configuration chosen by a JSON parameter. SetParameterAsync
 * deserializes and validates the category. ExecuteAsync then, for the widget-layout category,
 * queues a step that restores default widgets and saves the project.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using System;
using Newtonsoft.Json;

namespace Siemens.Automation.PMC.Device.Sentron3VA
{
    [DeviceAction("Reset")]
    public class Reset : Sentron3VADeviceAction
    {
        private static readonly ILog _logger = Log.GetLogger(typeof(Reset));

        private Parameter _parameter;

        public class Parameter
        {
            private CategoryType _category;

            /// <summary>
            /// Raw JSON text; GetCategory reflects it only after Validate has run.
            /// </summary>
            [JsonProperty(PropertyName = "category")]
            public string Category { get; set; }

            public Parameter() { }

            public override string ToString() => $"cat={Category}";

            /// <summary>
            /// Returns Unknown, the enum default, until Validate has been called.
            /// </summary>
            public CategoryType GetCategory() => _category;

            public Parameter Validate()
            {
                _category = SnakeCaseStringEnumConverter.GetEnumValue<CategoryType>(Category);
                // Text that converts to Unknown is rejected, so a validated parameter always holds
                // a real category.
                if (_category == CategoryType.Unknown)
                {
                    throw new ArgumentException($"Invalid category='{Category}'");
                }
                return this;
            }
        }

        public enum CategoryType
        {
            Unknown,
            WidgetLayout
        }

        public Reset(IDeviceActionEnvironment environment, ISentron3VADeviceActionConfiguration configuration)
            : base(environment, configuration)
        {
        }

        protected override async Task SetParameterAsync(object parameter)
        {
            // Validation runs here, so a bad category fails while the parameter is being set,
            // before ExecuteAsync.
            var p = await GetParameterAsync<Parameter>(parameter).ConfigureAwait(false);
            _parameter = p.Validate();
            _logger.Info($"Parameters: {_parameter}");
        }

        protected override Task ExecuteAsync(DeviceActionContext context)
        {
            // WidgetLayout is the only category that passes validation, and it adds the reset step
            // before the queue continues.
            if (_parameter.GetCategory() == CategoryType.WidgetLayout)
            {
                context.Queue.Insert(ExecuteResetWidgetLayoutAsync);
            }
            context.Queue.Continue();
            return Task.CompletedTask;
        }

        private async Task ExecuteResetWidgetLayoutAsync(DeviceActionContext context)
        {
            var widgets = await context.Device.GetWidgetsAsync().ConfigureAwait(false);
            await widgets.ResetToDefaultsAsync().ConfigureAwait(false);
            // Persists the reset layout; the queue continues only if resetting and saving both
            // succeed.
            await context.Device.Project.SaveAsync().ConfigureAwait(false);
            context.Queue.Continue();
        }
    }
}
