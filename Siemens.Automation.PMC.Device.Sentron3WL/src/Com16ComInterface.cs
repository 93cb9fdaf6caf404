/*
 * Modbus RTU communication interface for the breaker that adds no behaviour of its own and only
 * hands the data provider to its base class.
 */
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
	// ReSharper disable once InconsistentNaming
	public class Com16ComInterface : ModbusRtuComInterface
	{
		#region constructors

		public Com16ComInterface(IComInterfaceDataProvider provider) : base(provider)
		{
		}

		#endregion
	}
}
