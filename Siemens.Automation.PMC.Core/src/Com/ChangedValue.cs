/*
 * Pairs one polled channel with the data point values read for it, both fixed at construction.
 */
namespace Siemens.Automation.PMC.Core.Com
{
    public class ChangedValue
    {
        public IPollable Channel { get; }
        public IDataPointValues Values { get; }
        public ChangedValue(IPollable channel, IDataPointValues dataPointValues)
        {
            Channel = channel;
            Values = dataPointValues;
        }
    }
}
