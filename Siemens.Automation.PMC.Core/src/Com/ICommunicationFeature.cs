namespace Siemens.Automation.PMC.Core.Com
{
    /// <summary>
    /// Marker of the features a communication provides (data points, device information, ...).
    /// </summary>
    public interface ICommunicationFeature
    {
    }
}
