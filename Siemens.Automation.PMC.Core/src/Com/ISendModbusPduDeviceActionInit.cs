/*
 * Setup that takes the raw Modbus PDU bytes to send.
 */
namespace Siemens.Automation.PMC.Core.Com {
  public interface ISendModbusPduDeviceActionInit : IDeviceActionInit {
    byte[] SendPdu { set; }
  }
}
