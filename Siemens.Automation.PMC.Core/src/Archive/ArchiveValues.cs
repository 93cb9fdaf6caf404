/*
 * One archive entry as the data provider publishes it: which archive, the period-start timestamp,
 * the polled channels and the values received for them.
 */
using NodaTime;

using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Core.Archive
{
	public class ArchiveValues
	{
		public ArchiveValues(Archive archive, Instant timestamp, IPollable[] channels, ChangedValues values)
		{
			Archive   = archive;
			Timestamp = timestamp;
			Channels  = channels;
			Values    = values;
		}

		public Archive Archive { get; set; }

		public Instant Timestamp { get; set; }

		public IPollable[] Channels { get; set; }

		public ChangedValues Values { get; set; }
	}
}
