/*
 * Tracks the earliest and latest timestamps reported. Each setter replaces the stored value only
 * when none is stored yet or the new one widens the range; a null argument never replaces a stored
 * value, since comparisons with null are false.
 */
using NodaTime;

namespace Siemens.Automation.PMC.Core.Archive
{
	public class ArchiveStatistics
	{
	#region Fields

		private Instant? _minTimestamp;
		private Instant? _maxTimestamp;

	#endregion Fields

	#region Properties

		public Instant? MinTimestamp => _minTimestamp;

		public Instant? MaxTimestamp => _maxTimestamp;

	#endregion Properties

	#region Methods

		public void SetMinTimestamp(Instant? timestamp)
		{
			if (_minTimestamp == null || timestamp < _minTimestamp)
			{
				_minTimestamp = timestamp;
			}
		}

		public void SetMaxTimestamp(Instant? timestamp)
		{
			if (_maxTimestamp == null || timestamp > _maxTimestamp)
			{
				_maxTimestamp = timestamp;
			}
		}

	#endregion Methods
	}
}
