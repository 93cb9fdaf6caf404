/*
 * Wraps a UDP port number as a plain int value with no validation or equality members; ToInt
 * supplies the number when endpoints are built.
 */
namespace Siemens.Automation.PMC.Core.Com
{
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;

	public struct UdpPort
	{
		[SuppressMessage( "ReSharper", "InconsistentNaming" )]
		private readonly int _port;

		public static UdpPort IpLessServer = new UdpPort( 17008 );
		public static UdpPort IpLessClient = new UdpPort( 17009 );

		public UdpPort( int port )
		{
			_port = port;
		}

		public static UdpPort FromInt( int port ) => new UdpPort( port );

		public override string ToString() => _port.ToString( CultureInfo.InvariantCulture );

		public int ToInt() => _port;
	}
}
