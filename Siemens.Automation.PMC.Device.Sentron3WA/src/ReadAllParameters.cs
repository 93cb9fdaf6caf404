/*
 * Implements the "ReadAllParameters" device action, which reads a caller-supplied set of pollables
 * through a DeviceActionParameterReader. SetFactories must be called before WhenDataPointRead or
 * execution, or the reader cannot be built. The reader is created on first use and then reused.
 * Factories passed later therefore have no effect, and subscribers from WhenDataPointRead see the
 * values of the execution that follows.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using static Siemens.Automation.PMC.Core.Com.DeviceActionParameterReader;

namespace Siemens.Automation.PMC.Device.Sentron3WA
{
    [DeviceAction("ReadAllParameters")]
    public class ReadAllParameters : Sentron3WADeviceAction, IReadAllParametersDeviceActionInit
    {
        private DeviceActionParameterReader _reader;

        /// <summary>
        /// Passed to the reader as is. It stays null if DataPoints is never assigned.
        /// </summary>
        private IReadOnlyCollection<IPollable> _dataPoints;

        private Func<IProject> _projectFactoryAction;

        private Func<IDevice> _deviceFactoryAction;

        private Func<IComInterface> _comInterfaceFactoryAction;

        public ReadAllParameters(IDeviceActionEnvironment environment) : base(environment)
        {
        }
        public IReadOnlyCollection<IPollable> DataPoints
        {
            set { this._dataPoints = value; }
        }

        public void SetFactories(
            Func<IProject> projectFactory, 
            Func<IDevice> deviceFactory, 
            Func<IComInterface> comInterfaceFactory)
        {
            this._projectFactoryAction = projectFactory;
            this._deviceFactoryAction = deviceFactory;
            this._comInterfaceFactoryAction = comInterfaceFactory;
        }

        /// <summary>
        /// Can be called before execution to subscribe. It returns the observable of the same
        /// reader instance that ExecuteAsync later uses.
        /// </summary>
        public IObservable<ChangedValue> WhenDataPointRead()
        {
            this.CreateReader();
            return this._reader.Reader;
        }

        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            this.CreateReader();

            // The queue continuation is handed to the reader as a callback, so the reader decides
            // when the queue moves on.
            await _reader.ReadAsync(_dataPoints, context, () => context.Queue.Continue()).ConfigureAwait(false);
        }
        private void CreateReader()
        {
            if (this._reader == null)
            {
                // Only the project and device factories are required. The com interface factory
                // may be null and is passed through unchanged.
                if (this._projectFactoryAction == null
                    || this._deviceFactoryAction == null)
                {
                    throw new ArgumentNullException("Not all factory actions set to ReadAllParameters!");
                }

                this._reader = new DeviceActionParameterReader(
                    this._projectFactoryAction, 
                    this._deviceFactoryAction, 
                    this._comInterfaceFactoryAction);
            }
        }
    }
}
