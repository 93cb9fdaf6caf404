/*
 * Supplies the configured period length of each archive.
 */
using System;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.Archive
{
	public interface IArchiveServiceParameter
	{
		Task<TimeSpan> GetPeriodLengthAsync(Archive archive);
	}
}
