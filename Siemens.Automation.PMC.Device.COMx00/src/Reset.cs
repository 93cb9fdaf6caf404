/*
 * Resets one category of device settings chosen by a JSON parameter; the only category acted on is
 * the widget layout. SetParameterAsync must run before ExecuteAsync. It deserialises the
 * parameter, validates it and stores it. ExecuteAsync then reads the category to decide whether to
 * add the reset step to the queue.
 */
using Newtonsoft.Json;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using System;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Device.COMx00
{
    [DeviceAction("Reset")]
    public class Reset : COMx00DeviceAction
    {
        private static readonly ILog _logger = Log.GetLogger(typeof(Reset));

        public enum CategoryType
        {
            Unknown = 0,
            WidgetLayout
        }

        public class Parameter
        {
            public Parameter()
            {
            }

            [JsonProperty(PropertyName = "category")]
            public string Category { get; set; }

            /// <summary>
            /// This field is filled only by Validate; until then GetCategory returns Unknown, the
            /// enum default.
            /// </summary>
            CategoryType _category;

            public override string ToString()
            {
                return $"cat={Category}";
            }

            public CategoryType GetCategory()
            {
                return _category;
            }

            public Parameter Validate()
            {
                // The raw Category string is converted by SnakeCaseStringEnumConverter, and a
                // result of Unknown is rejected below, so a validated Parameter holds
                // WidgetLayout.
                _category = SnakeCaseStringEnumConverter.GetEnumValue<CategoryType>(Category);

                if (_category == CategoryType.Unknown)
                {
                    throw new ArgumentException($"Invalid category='{Category}'");
                }

                return this;
            }
        }

        private Parameter _parameter;

        public Reset(IDeviceActionEnvironment environment)
            : base(environment)
        {
        }

        protected override async Task SetParameterAsync(object parameter)
        {
            var p = await GetParameterAsync<Parameter>(parameter).ConfigureAwait(false);

            _parameter = p.Validate();

            _logger.Info($"Parameters: {_parameter}");
        }

        protected override Task ExecuteAsync(DeviceActionContext context)
        {
            // Any other category adds no step, and the queue just continues.
            if (_parameter.GetCategory() == CategoryType.WidgetLayout)
            {
                // The reset step is inserted before Continue is called, so the queue has it to run
                // when it moves on.
                context.Queue.Insert(ExecuteResetWidgetLayoutAsync);
            }

            context.Queue.Continue();

            return Task.CompletedTask;
        }

        private async Task ExecuteResetWidgetLayoutAsync(DeviceActionContext context)
        {
            var wl = await context.Device.GetWidgetsAsync().ConfigureAwait(false);
            await wl.ResetToDefaultsAsync().ConfigureAwait(false);
            // The project is saved after the reset so the default layout is kept; an exception
            // from any of the three awaits propagates before Continue is reached.
            await context.Device.Project.SaveAsync().ConfigureAwait(false);
            context.Queue.Continue();
        }
    }
}
