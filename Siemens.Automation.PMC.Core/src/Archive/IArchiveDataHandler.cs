/*
 * Per-device archive logic: once Init binds a device, it lists the polled data points of each
 * archive, maps parameter items to data point names and value types, and creates records from
 * captured values.
 */
using System;
using System.Threading.Tasks;

using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.Archive
{
	public interface IArchiveDataHandler
	{
		IArchiveDataHandler Init(IDevice device);

		IArchiveData Create(ArchiveValues values);

		string GetDataId(IParameterSetItem item);

		Task<IPollable[]> GetDataPointsAsync(Archive archive, bool includeMinMax = true);

		string GetDataPointName(IParameterSetItem item, Archive archive);

		Task<TimeSpan> GetIntervalAsync(Archive archive);

		ArchiveValueType GetValueType(string dataPointName);

		bool IsArchiveDataPoint(IParameterSetItem item);
	}
}
