/*
 * Device action that reads a preset list of data points through a DeviceActionParameterReader
 * created on first use. Callers supply the data points and the project, device and communication
 * factories through the init interface. After that, either WhenDataPointRead or ExecuteAsync
 * builds the reader, and both use the same instance. The queue moves on through the callback
 * passed to ReadAsync.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PowerCenter1000
{
    [DeviceAction("ReadAllParameters")]
    public class ReadAllParameters : PowerCenter1000DeviceAction,
        IReadAllParametersDeviceActionInit
    {
        private DeviceActionParameterReader _reader;
        private IReadOnlyCollection<IPollable> _dataPoints;

        private Func<IProject> _projectFactoryAction;
        private Func<IDevice> _deviceFactoryAction;
        private Func<IComInterface> _comInterfaceFactoryAction;

        public ReadAllParameters(IDeviceActionEnvironment environment) : base(environment)
        {
        }

        IReadOnlyCollection<IPollable> IReadAllParametersDeviceActionInit.DataPoints
        {
            set => _dataPoints = value;
        }

        void IReadAllParametersDeviceActionInit.SetFactories(Func<IProject> projectFactory, Func<IDevice> deviceFactory, Func<IComInterface> comInterfaceFactory)
        {
            _projectFactoryAction = projectFactory;
            _deviceFactoryAction = deviceFactory;
            _comInterfaceFactoryAction = comInterfaceFactory;
        }

        IObservable<ChangedValue> IReadAllParametersDeviceActionInit.WhenDataPointRead()
        {
            // Creating the reader here lets a caller subscribe before ExecuteAsync runs;
            // ExecuteAsync then reuses this instance instead of making a new one.
            this.CreateReader();

            return _reader.Reader;
        }

        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            this.CreateReader();
            // Continue is handed to the reader as a callback instead of being called here, so the
            // queue advances when the reader invokes it.
            await _reader.ReadAsync(_dataPoints, context, () => context.Queue.Continue()).ConfigureAwait(false);
        }

        private void CreateReader()
        {
            if (_reader == null)
            {
                // Only the project and device factories are checked; the communication factory is
                // passed to the reader as it is.
                if (_projectFactoryAction == null || _deviceFactoryAction == null)
                {
                    throw new ArgumentNullException("Not all factory actions set to ReadAllParameters!");
                }

                _reader = new DeviceActionParameterReader(_projectFactoryAction, _deviceFactoryAction, _comInterfaceFactoryAction);
            }
        }
    }
}
