/*
 * Lets callers pass any pollable; one that is not a parameter set item reaches the handler as
 * null.
 */
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Archive
{
	public static class IArchiveDataHandlerExtensions
	{
		public static string GetDataPointName(this IArchiveDataHandler handler, IPollable pollable, Archive archive)
		{
			return handler.GetDataPointName(pollable as IParameterSetItem, archive);
		}
	}
}
