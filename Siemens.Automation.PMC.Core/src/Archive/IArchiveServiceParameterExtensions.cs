/*
 * Without a service, the period defaults to 10 seconds for Archive1 (and Aggregation1) and 15
 * minutes for every other archive, including Undefined.
 */
using System;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.Archive
{
	public static class IArchiveServiceParameterExtensions
	{
		public static async Task<TimeSpan> GetPeriodLengthOrDefaultAsync(this IArchiveServiceParameter parameter, Archive archive)
		{
			if (parameter != null)
			{
				return await parameter.GetPeriodLengthAsync(archive).ConfigureAwait(false);
			}

			return archive == Archive.Archive1 ? TimeSpan.FromSeconds(10) : TimeSpan.FromMinutes(15);
		}
	}
}
