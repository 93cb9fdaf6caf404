/*
 * Tells whether a response redirects, whether the redirect is permanent, and its target location.
 */
namespace Siemens.Automation.PMC.Core.Com {
  public interface IRedirect {
    bool IsPermanent { get; }
    bool IsRedirect { get; }
    string Location { get; }
  }
}
