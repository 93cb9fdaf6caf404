/*
 * Resets PAC2200 data chosen by a category parameter. SetParameterAsync converts the incoming
 * object to Parameter, validates the category and logs it; ExecuteAsync then queues the step for
 * that category, and the widget-layout step restores default widgets and saves the project.
 */
using System;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Newtonsoft.Json;

namespace Siemens.Automation.PMC.Device.PAC2200
{
    [DeviceAction("Reset")]
    public class Reset : PAC2200DeviceAction
    {
        private static readonly ILog _logger = Log.GetLogger(typeof(Reset));
        public class Parameter
        {
            /// <summary>
            /// Set only by Validate; until then it holds the enum default, Unknown.
            /// </summary>
            private CategoryType _category;

            [JsonProperty(PropertyName = "category")]
            public string Category { get; set; }

            public override string ToString()
            {
                return "cat=" + Category;
            }

            public CategoryType GetCategory()
            {
                return _category;
            }

            public Parameter Validate()
            {
                // The category text is converted by the snake-case enum converter, and a result of
                // Unknown is rejected with ArgumentException.
                _category = SnakeCaseStringEnumConverter.GetEnumValue<CategoryType>(Category);
                if (_category == CategoryType.Unknown) throw new ArgumentException("Invalid category='" + Category + "'");
                return this;
            }
        }
        public enum CategoryType
        {
            Unknown,
            WidgetLayout
        }

        private Parameter _parameter;

        public Reset(IDeviceActionEnvironment environment) : base(environment)
        {
        }

        /// <summary>
        /// ExecuteAsync reads _parameter, so this must run first.
        /// </summary>
        protected override async Task SetParameterAsync(object parameter)
        {
            Parameter p = await GetParameterAsync<Parameter>(parameter).ConfigureAwait(false);
            _parameter = p.Validate();
            _logger.Info($"Parameters: {_parameter}");
        }

        protected override Task ExecuteAsync(DeviceActionContext context)
        {
            // Only WidgetLayout inserts a step; Continue is called either way.
            if (_parameter.GetCategory() == CategoryType.WidgetLayout)
            {
                context.Queue.Insert(ExecuteResetWidgetLayoutAsync);
            }
            context.Queue.Continue();
            return Task.CompletedTask;
        }

        private async Task ExecuteResetWidgetLayoutAsync(DeviceActionContext context)
        {
            IWidgetInstances widgets = await context.Device.GetWidgetsAsync().ConfigureAwait(false);
            await widgets.ResetToDefaultsAsync().ConfigureAwait(false);
            // Saving the project after the reset stores the default layout in the project.
            await context.Device.Project.SaveAsync().ConfigureAwait(false);
            context.Queue.Continue();
        }
    }
}
