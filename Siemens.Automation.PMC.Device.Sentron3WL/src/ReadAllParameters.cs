/*
 * Reads a set of data points through a DeviceActionParameterReader that is created lazily and
 * shared by the observable and the execution step. The caller must call SetFactories before
 * WhenDataPointRead or ExecuteAsync; otherwise CreateReader throws. DataPoints is passed to the
 * reader as set, and it stays null if never assigned.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    [DeviceAction("ReadAllParameters")]
    public class ReadAllParameters : Sentron3WLDeviceAction, IReadAllParametersDeviceActionInit, IReadParameterAction
    {
        /// <summary>
        /// Built once by CreateReader; the stream returned by WhenDataPointRead and the read in
        /// ExecuteAsync use this same instance.
        /// </summary>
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

        void IReadAllParametersDeviceActionInit.SetFactories(Func<IProject> projectFactory,
            Func<IDevice> deviceFactory, Func<IComInterface> comInterfaceFactory)
        {
            _projectFactoryAction = projectFactory;
            _deviceFactoryAction = deviceFactory;
            _comInterfaceFactoryAction = comInterfaceFactory;
        }

        IObservable<ChangedValue> IReadAllParametersDeviceActionInit.WhenDataPointRead()
        {
            // Creating the reader here lets a caller subscribe before execution starts.
            CreateReader();

            return _reader.Reader;
        }

        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            CreateReader();

            // The reader receives a callback that advances the queue, so the queue step moves on
            // only when the reader invokes it.
            await _reader.ReadAsync(_dataPoints, context, () => context.Queue.Continue())
                .ConfigureAwait(false);
        }

        private void CreateReader()
        {
            if (_reader is null)
            {
                // Only the project and device factories are checked; a null com-interface factory
                // is passed through to the reader unchanged.
                if (_projectFactoryAction is null || _deviceFactoryAction is null)
                {
                    throw new ArgumentNullException("Not all factory actions set to ReadAllParameters!");
                }

                _reader = new DeviceActionParameterReader(_projectFactoryAction, _deviceFactoryAction,
                    _comInterfaceFactoryAction);
            }
        }
    }
}
