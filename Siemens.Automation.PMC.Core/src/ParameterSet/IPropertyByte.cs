using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    /// <summary>
    /// One-register byte property, such as the quality byte of a data point.
    /// </summary>
    public interface IPropertyByte : IDataPoint, IValueFormat
    {
    }
}
