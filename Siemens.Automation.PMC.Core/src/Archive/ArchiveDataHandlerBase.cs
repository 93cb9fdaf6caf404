/*
 * Helpers for archive data handlers: fill a record from captured archive values, and read an
 * archive's period length from the device's gateway service.
 */
using System;
using System.Threading.Tasks;

using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.Archive
{
	public class ArchiveDataHandlerBase
	{
		protected IDevice Device { get; set; }

		/// <summary>
		/// A null record or null values skip the fill, and the record comes back as given.
		/// </summary>
		protected IArchiveData Fill(IArchiveData data, ArchiveValues values)
		{
			if (data != null && values != null)
			{
				data.Fill(values);
			}

			return data;
		}

		protected async Task<TimeSpan> GetIntervalAsync(Archive archive)
		{
			var serviceParameter = await Device.GetGatewayServiceAsync<IArchiveServiceParameter>().ConfigureAwait(false);
			var interval         = await serviceParameter.GetPeriodLengthOrDefaultAsync(archive).ConfigureAwait(false);
			return interval;
		}
	}
}
