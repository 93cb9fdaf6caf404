/*
 * Holds the time zone treated as current, settable at run time.
 */
using NodaTime;

namespace Siemens.Automation.PMC.Core
{
	public interface ISystemTimeZone
	{
		DateTimeZone Current { get; set; }
	}
}
