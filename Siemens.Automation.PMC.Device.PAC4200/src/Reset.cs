/*
 * Resets one category of device configuration, named as a string in the JSON parameter.
 * SetParameterAsync deserializes the parameter, converts and validates its category, and stores
 * it. ExecuteAsync then inserts the matching reset step into the action queue before continuing
 * it. The widget layout is the only category with a reset step.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC4200 {
    [DeviceAction("Reset")]
    public class Reset : PAC4200DeviceAction {
        #region Private definitions
        private static readonly ILog _logger = Log.GetLogger(typeof(Reset));
        private Parameter _parameter;

        public class Parameter {
            [Newtonsoft.Json.JsonProperty(PropertyName = "category")]
            public string Category { get; set; }

            /// <summary>
            /// Set only by Validate, so GetCategory returns the default Unknown until Validate has
            /// run.
            /// </summary>
            private CategoryType _category;

            public override string ToString() {
                return $"cat={Category}";
            }

            public CategoryType GetCategory() {
                return _category;
            }
            public Parameter Validate() {
                _category = SnakeCaseStringEnumConverter.GetEnumValue<CategoryType>(Category);
                // Unknown counts as invalid, so a category that converts to it makes
                // SetParameterAsync throw and no parameter is stored.
                if (_category == CategoryType.Unknown) {
                    throw new System.ArgumentException($"Invalid category='{Category}'");
                }
                return this;
            }
        }

        public enum CategoryType {
            Unknown,
            WidgetLayout,
        }
        #endregion

        public Reset(IDeviceActionEnvironment environment) : base(environment) { }
        
        protected override async Task SetParameterAsync(object parameter) {
            Parameter p = await base.GetParameterAsync<Parameter>(parameter).ConfigureAwait(false);
            _parameter = p.Validate();
            _logger.Info($"Parameters: {_parameter}");
        }

        protected override Task ExecuteAsync(DeviceActionContext context) {
            // This relies on SetParameterAsync having stored a parameter first. Any category
            // without a branch inserts nothing, and the action simply continues.
            if (_parameter.GetCategory() == CategoryType.WidgetLayout) {
                context.Queue.Insert(ExecuteResetWidgetLayoutAsync);
            }
            context.Queue.Continue();
            return Task.CompletedTask;
        }

        /// <summary>
        /// The project is saved after the reset so the defaults persist, and the queue continues
        /// only after both steps; an exception from either await leaves Continue uncalled.
        /// </summary>
        private async Task ExecuteResetWidgetLayoutAsync(DeviceActionContext context) {
            var deviceParameterSet = await context.Device.GetWidgetsAsync().ConfigureAwait(false);
            await deviceParameterSet.ResetToDefaultsAsync().ConfigureAwait(false);
            await context.Device.Project.SaveAsync().ConfigureAwait(false);
            context.Queue.Continue();
        }
    }
}
