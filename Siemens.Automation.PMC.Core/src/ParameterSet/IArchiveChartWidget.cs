namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public interface IArchiveChartWidget : IDataPointsWidget
    {
    }
}
