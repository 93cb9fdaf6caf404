/*
 * Produces a byte array form of the implementing object.
 */
namespace Siemens.Automation.PMC.Core.Com {
  public interface IMessageLogEntrySerializer {
    byte[] Serialize();
  }
}
