/*
 * Pairs a polled item and its archive value type with its recorded samples; a null collection of
 * values becomes an empty array, so Values is never null.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Core.Archive
{
	[DebuggerDisplay("{" + nameof(Item) + "." + nameof(Item.Name) + "},Count={" + nameof(Values) + ".Count" + "}")]
	public class ArchiveDataPoint
	{
		public ArchiveDataPoint(IPollable channel, ArchiveValueType type, IReadOnlyCollection<ArchiveDataPointValue> values)
		{
			Item   = channel;
			Type   = type;
			Values = values ?? new ArchiveDataPointValue[0];
		}

		public IPollable Item { get; }

		public ArchiveValueType Type { get; }

		public IReadOnlyCollection<ArchiveDataPointValue> Values { get; }
	}
}
