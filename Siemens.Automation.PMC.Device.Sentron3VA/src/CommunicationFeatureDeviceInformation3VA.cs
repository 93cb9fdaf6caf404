/*
 * Answers the product-name request for the 3VA by delegating to the static ReadProductNameAsync of
 * the base CommunicationFeatureDeviceInformation.
 */
using System;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Com.Modbus;
using System.Diagnostics.CodeAnalysis;

namespace Siemens.Automation.PMC.Device.Sentron3VA
{
	public class CommunicationFeatureDeviceInformation3VA : CommunicationFeatureDeviceInformation, ICommunicationFeatureDeviceInformation, ICommunicationFeature
	{
		public CommunicationFeatureDeviceInformation3VA(IDevice device)
		{
		}

		/// <summary>
		/// The product name is read using only the communication, the device address and the token.
		/// </summary>
		async Task<string> ICommunicationFeatureDeviceInformation.ReadProductNameAsync(ICommunication? communication, IDeviceAddress deviceAddress, IParameterSetItemInstances? dataPoints, CancellationToken token)
		{
			return await CommunicationFeatureDeviceInformation.ReadProductNameAsync(communication, deviceAddress, token).ConfigureAwait(continueOnCapturedContext: false);
		}
	}
}
