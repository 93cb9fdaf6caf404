using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.ParameterSet;
using System;
using System.Threading.Tasks;

using Newtonsoft.Json;
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Device.PAC3200
{
    /// <summary>
    /// Represents reset device action.
    /// </summary>
    [DeviceAction(DeviceActionName.Reset)]
    public class Reset : PAC3200DeviceAction
    {
        private static readonly ILog _logger = Log.GetLogger(typeof(Reset));

        /// <summary>
        /// Initializes a new instance of the <see cref="Reset"/> class.
        /// </summary>
        /// <param name="environment">The device action environment.</param>
        public Reset(IDeviceActionEnvironment environment)
            : base(environment)
        { }

        /// <summary>
        /// Sets the specified parameter.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        protected override async Task SetParameterAsync(object parameter)
        {
            var par = await GetParameterAsync<Parameter>(parameter).ConfigureAwait(false);
            // Validate throws ArgumentException for an unknown or missing category, so an invalid
            // parameter is rejected here before ExecuteAsync runs.
            _parameter = par.Validate();

            _logger.Info($"Parameters: {_parameter}");
        }

        /// <summary>
        /// Executes the device action asynchronously.
        /// </summary>
        /// <param name="context"></param>
        /// <returns>Awaitable task.</returns>
        protected override Task ExecuteAsync(DeviceActionContext context)
        {
            // _parameter is nullable, so ExecuteAsync assumes SetParameterAsync has already run
            // successfully.
            if (_parameter.GetCategory() == CategoryType.WidgetLayout)
            {
                // Any category other than WidgetLayout inserts no step and simply continues.
                context.Queue.Insert(ExecuteResetWidgetLayoutAsync);
            }
            context.Queue.Continue();
            return Task.CompletedTask;
        }

        private async Task ExecuteResetWidgetLayoutAsync(DeviceActionContext context)
        {
            var widget = await ((IParameterSetContainer)context.Device).GetWidgetsAsync().ConfigureAwait(false);
            await widget.ResetToDefaultsAsync().ConfigureAwait(false);
            // Saving the project right away makes the reset widget layout persist.
            await context.Device.Project.SaveAsync().ConfigureAwait(false);
            context.Queue.Continue();
        }
        /// <summary>
        /// Reset categories.
        /// </summary>
        public enum CategoryType
        {
            /// <summary>
            /// Unknown must stay the first value because validation treats it as the rejected
            /// result.
            /// </summary>
            Unknown,
            WidgetLayout,
        }
        /// <summary>
        /// Reset parameter.
        /// </summary>
        public class Parameter
        {
            private CategoryType _category;

            /// <summary>Category as a string.</summary>
            [JsonProperty(PropertyName = "category")]
            public string? Category { get; set; }
            /// <summary> For logging only.</summary>
            public override string ToString()
            {
                return $"cat={Category}";
            }

            /// <summary>
            /// Returns the category converted to an enum value.
            /// </summary>
            /// <returns></returns>
            public CategoryType GetCategory() => _category;

            /// <summary>
            /// Validates the parameter
            /// </summary>
            /// <returns>'this', or throws ArgumentException if it fails.</returns>
            public Parameter Validate()
            {
                // The category string is matched in snake_case, for example "widget_layout" gives
                // WidgetLayout. Anything that does not match gives Unknown.
                _category = SnakeCaseStringEnumConverter.GetEnumValue<Reset.CategoryType>(Category);

                if (_category == CategoryType.Unknown)
                {
                    throw new ArgumentException($"Invalid category='{Category}'");
                }
                return this;
            }
        }
        private Parameter? _parameter;
    }
}
