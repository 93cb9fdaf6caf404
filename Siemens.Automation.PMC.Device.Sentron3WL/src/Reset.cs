/*
 * Resets a category of device state chosen by a JSON parameter, where category is the only
 * property. SetParameterAsync must run before ExecuteAsync, because execution reads the validated
 * parameter. For the WidgetLayout category, execution inserts a step into the queue that resets
 * the device's widgets to their defaults and saves the project.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    [DeviceAction("Reset")]
    public class Reset : Sentron3WLDeviceAction
    {
        private static readonly ILog _logger = Log.GetLogger(typeof(Reset));

        private Parameter _parameter;

        public class Parameter
        {
            private CategoryType _category;

            [JsonProperty(PropertyName = "category")]
            public string Category { get; set; }

            public override string ToString()
            {
                return $"cat={Category}";
            }

            /// <summary>
            /// Returns Unknown until Validate has run, because the enum is set only there.
            /// </summary>
            public CategoryType GetCategory()
            {
                return _category;
            }

            /// <summary>
            /// Converts the Category string to the enum and rejects Unknown, so a missing or
            /// unrecognized category throws ArgumentException here, before any reset runs.
            /// </summary>
            public Parameter Validate()
            {
                _category = SnakeCaseStringEnumConverter.GetEnumValue<CategoryType>(Category);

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

        public Reset(IDeviceActionEnvironment environment) : base(environment)
        {
        }

        protected override async Task SetParameterAsync(object parameter)
        {
            // Validate runs as part of parameter intake, so an invalid category fails while the
            // parameter is being set, before execution starts.
            var param = (await base.GetParameterAsync<Parameter>(parameter).ConfigureAwait(false)).Validate();
            _parameter = param;
            _logger.Info($"Parameters: {_parameter}");
        }

        protected override Task ExecuteAsync(DeviceActionContext context)
        {
            // Any category other than WidgetLayout inserts nothing, and the action just continues.
            if (_parameter.GetCategory() == CategoryType.WidgetLayout)
            {
                // Insert places the reset as a further queue step, and Continue below advances to
                // it.
                context.Queue.Insert(ExecuteResetWidgetLayoutAsync);
            }

            context.Queue.Continue();

            return Task.CompletedTask;
        }

        private async Task ExecuteResetWidgetLayoutAsync(DeviceActionContext context)
        {
            // The device is cast directly to IParameterSetContainer, and later to IProjectItem; a
            // device that does not implement these throws InvalidCastException.
            var widgets =
                await ((IParameterSetContainer) context.Device).GetWidgetsAsync().ConfigureAwait(false);
            await widgets.ResetToDefaultsAsync().ConfigureAwait(false);
            // Saving comes after the reset, so the project is written with the widget defaults.
            await ((IProjectItem) context.Device).Project.SaveAsync().ConfigureAwait(false);

            context.Queue.Continue();
        }
    }
}
