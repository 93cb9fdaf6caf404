/*
 * Wraps the parameter set container passed at construction and exposes it read-only, without a
 * null check.
 */
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Com
{
	public class MessageLogEntriesParameter
	{
		public IParameterSetContainer Container { get; }

		public MessageLogEntriesParameter(IParameterSetContainer container)
		{
			Container = container;
		}
	}
}
