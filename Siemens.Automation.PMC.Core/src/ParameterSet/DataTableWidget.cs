/*
 * Data points widget drawn with the DataTable template; it keeps the inherited list of data point
 * names.
 */
namespace Siemens.Automation.PMC.Core.ParameterSet
{
	public class DataTableWidget : DataPointsWidget
	{
		public override string TemplateName => "DataTable";
	}
}
