namespace SentronA.Models
{
  /// <summary>
  /// Provides a method for retrieving a resource string based on the supplied identifier.
  /// </summary>
  public interface IBreakerStatusProvider
  {
    /// <summary>
    /// Retrieves a resource string for the supplied status identifier.
    /// </summary>
    /// <param name="identifier">
    /// Identifier described by Siemens.Automation.PMC.App.Breaker.StatusIdentifier
    /// </param>
    /// <returns></returns>
    string GetStatus(int identifier);
  }
}
