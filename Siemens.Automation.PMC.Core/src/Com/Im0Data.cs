/*
 * Settable property bag for identification data: manufacturer, order and serial numbers, hardware
 * and software revisions, profile values and supported-record flags.
 */
namespace Siemens.Automation.PMC.Core.Com
{
	public class Im0Data
	{
		public ushort ManufacturerId { get; set; }
		public string OrderId { get; set; }
		public string SerialNumber { get; set; }
		public ushort HardwareRevision { get; set; }
		public DeviceVersion SoftwareRevision { get; set; }
		public ushort RevisionCounter { get; set; }
		public ushort ProfileId { get; set; }
		public ushort ProfileSpecificType { get; set; }
		/// <summary>
		/// The version is kept as separate major and minor bytes.
		/// </summary>
		public (byte majorVersion, byte minorVersion) ImVersion { get; set; }
		public ushort ImSupported { get; set; }
	}
}
