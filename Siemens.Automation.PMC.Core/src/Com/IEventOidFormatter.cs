/*
 * Turns an array of unsigned integers into a string.
 */
namespace Siemens.Automation.PMC.Core.Com {
  public interface IEventOidFormatter {
    string Format(uint[] values);
  }
}
