/*
 * A device action that reads every configured data point through one lazily built parameter
 * reader. A caller first sets DataPoints and the factories through the init interface. After that,
 * either WhenDataPointRead or ExecuteAsync builds the reader; if the project or device factory is
 * still unset at that point, an exception is thrown. Because the reader is created only once,
 * subscribers to WhenDataPointRead get the same observable stream that ExecuteAsync later feeds.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.Sentron3VA
{
	[DeviceAction("ReadAllParameters")]
	public class ReadAllParameters : Sentron3VADeviceAction, IReadAllParametersDeviceActionInit, IReadParameterAction
	{
		private DeviceActionParameterReader _reader;
		private IReadOnlyCollection<IPollable> _dataPoints;
		private Func<IProject> _projectFactoryAction;
		private Func<IDevice> _deviceFactoryAction;
		private Func<IComInterface> _comInterfaceFactoryAction;

		public ReadAllParameters(IDeviceActionEnvironment environment, ISentron3VADeviceActionConfiguration configuration)
			: base(environment, configuration)
		{
		}

		IReadOnlyCollection<IPollable> IReadAllParametersDeviceActionInit.DataPoints
		{
			set
			{
				_dataPoints = value;
			}
		}

		void IReadAllParametersDeviceActionInit.SetFactories(Func<IProject> projectFactory, Func<IDevice> deviceFactory, Func<IComInterface> comInterfaceFactory)
		{
			_projectFactoryAction = projectFactory;
			_deviceFactoryAction = deviceFactory;
			_comInterfaceFactoryAction = comInterfaceFactory;
		}

		/// <summary>
		/// Subscribing may happen before execution; the reader is created here so the stream exists
		/// before any read starts.
		/// </summary>
		IObservable<ChangedValue> IReadAllParametersDeviceActionInit.WhenDataPointRead()
		{
			CreateReader();
			return _reader.Reader;
		}

		protected override async Task ExecuteAsync(DeviceActionContext context)
		{
			CreateReader();

			// The queue continuation is handed to the reader as a callback, so the reader decides
			// when the queue moves on instead of this method.
			await _reader.ReadAsync(_dataPoints, context, () => context.Queue.Continue()).ConfigureAwait(false);
		}

		private void CreateReader()
		{
			// Later calls reuse the existing reader, so factories set after the first creation
			// have no effect.
			if (_reader is null)
			{
				if (_projectFactoryAction is null || _deviceFactoryAction is null)
				{
					throw new ArgumentNullException("Not all factory actions set to ReadAllParameters!");
				}

				_reader = new DeviceActionParameterReader(_projectFactoryAction, _deviceFactoryAction, _comInterfaceFactoryAction);
			}
		}
	}
}
