/*
 * Exposes a result payload as a Json.NET JObject.
 */
using Newtonsoft.Json.Linq;

namespace Siemens.Automation.PMC.Core.Com {
  public interface IContent {
    JObject Payload { get; }
  }
}
