/*
 * Asynchronously returns the feature of type T that fits a given device.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.Com {
  public interface ICommunicationFeatureProvider {
    Task<T> GetFeatureAsync<T>(IDevice device) where T : class, ICommunicationFeature;
  }
}
