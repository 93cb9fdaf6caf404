/*
 * A category, name and value triple that describes one detail of an entry.
 */
namespace Siemens.Automation.PMC.Core.Com {
  public interface IMessageLogEntryDetail {
    string Category { get; }
    string Name { get; }
    string Value { get; }
  }
}
