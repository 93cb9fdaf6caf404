/*
 * Modbus PDU exchange action that exposes the bytes received in reply.
 */
namespace Siemens.Automation.PMC.Core.Com {
  public interface ISendModbusPduDeviceAction : IDeviceAction {
    byte[] ReceivedPdu { get; }
  }
}
