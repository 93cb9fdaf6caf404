/*
 * Device action that reads a configured set of data points from an end device through a
 * DeviceActionParameterReader, either through its init interface or when executed in the action
 * queue. The caller first supplies the data points and the factories through
 * IReadAllParametersDeviceActionInit. The reader is built lazily from those factories and then
 * kept, so the observable from WhenDataPointRead and the read in ExecuteAsync use the same reader.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Device.EndDevice
{
    [DeviceAction("ReadAllParameters")]
    public class ReadAllParameters : EndDeviceDeviceAction,
        IReadAllParametersDeviceActionInit,
        IReadParameterAction
    {
        DeviceActionParameterReader _reader;
        IReadOnlyCollection<IPollable> _dataPoints;
        Func<IProject> _projectFactoryAction;
        Func<IDevice> _deviceFactoryAction;
        Func<IComInterface> _comInterfaceFactoryAction;

        public ReadAllParameters(IDeviceActionEnvironment environment) : base(environment)
        {
        }

        IReadOnlyCollection<IPollable> IReadAllParametersDeviceActionInit.DataPoints
        {
            set
            {
                _dataPoints = value;
            }
        }

        void IReadAllParametersDeviceActionInit.SetFactories(
                    Func<IProject> projectFactory,
                    Func<IDevice> deviceFactory,
                    Func<IComInterface> comInterfaceFactory)
        {
            _projectFactoryAction = projectFactory;
            _deviceFactoryAction = deviceFactory;
            _comInterfaceFactoryAction = comInterfaceFactory;
        }

        /// <summary>
        /// Calling this before ExecuteAsync creates the reader, which ExecuteAsync then reuses
        /// instead of building another.
        /// </summary>
        IObservable<ChangedValue> IReadAllParametersDeviceActionInit.WhenDataPointRead()
        {
            CreateReader();
            return _reader.Reader;
        }

        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            CreateReader();

            // The queue is continued only through the callback handed to the reader.
            await _reader.ReadAsync(_dataPoints, context, () =>
            {
                context.Queue.Continue();
            }).ConfigureAwait(false);
        }

        private void CreateReader()
        {
            if (_reader == null)
            {
                // The com interface factory is not checked, so only the project and device
                // factories are required; a missing one throws on first use.
                if (_projectFactoryAction == null || _deviceFactoryAction == null)
                {
                    throw new ArgumentNullException("Not all factory actions set to ReadAllParameters!");
                }

                _reader = new DeviceActionParameterReader(_projectFactoryAction,
                                                          _deviceFactoryAction,
                                                          _comInterfaceFactoryAction);
            }
        }
    }
}
