/*
 * Holds an ordered pair of event identifiers and a record limit, with -1 as the default limit.
 */
namespace Siemens.Automation.PMC.Core.Com
{
	public struct EventOidRange
	{
		public EventOid StartOid { get; }
		public EventOid EndOid { get; }
		public int MaxNumberOfRecords { get; }

		private EventOidRange(EventOid startOid, EventOid endOid, int maxNumberOfRecords = -1)
		{
			StartOid = startOid;
			EndOid = endOid;
			MaxNumberOfRecords = maxNumberOfRecords;
		}

		public static EventOidRange From(EventOid startOid, EventOid endOid, int maxNumberOfRecords = -1)
		{
			// The ends are swapped when start is after end, unless end is Invalid. Start 5, end 3
			// gives (3, 5); start 5, end Invalid gives (5, Invalid).
			return startOid <= endOid || endOid == EventOid.Invalid
				? new EventOidRange(startOid, endOid, maxNumberOfRecords)
				: new EventOidRange(endOid, startOid, maxNumberOfRecords);
		}
	}
}
