/*
 * Wraps a TCP port number as a value type with parsing and conversion helpers; the default value,
 * port 0, is Empty and acts as the "no port" marker for parse fallbacks, IfEmpty and
 * ToIntOrDefault. Equality, hashing and text all use only the number.
 */
namespace Siemens.Automation.PMC.Core.Com
{
	using System;
	using System.Diagnostics;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;

	[DebuggerDisplay( "\\{{" + nameof(_port) + "\\}}" )]
	public struct TcpPort : IEquatable<TcpPort>
	{
		[SuppressMessage( "ReSharper", "InconsistentNaming" )]
		private readonly int _port;

		/// <summary>
		/// Port 0, so FromInt(0) or Parse("0") also yield a port for which IsEmpty is true.
		/// </summary>
		public static TcpPort Empty = new TcpPort();

		public static TcpPort Modbus = new TcpPort( 502 );
		public static TcpPort Mqtt = new TcpPort( 1883 );
		public static TcpPort MqttTls = new TcpPort( 8883 );

		public static TcpPort ModbusGatewaySlot1 = new TcpPort( 17002 );
		public static TcpPort ModbusGatewaySlot2 = new TcpPort( 17003 );

		public bool IsEmpty => this == Empty;

		private TcpPort( int port )
		{
			_port = port;
		}

		/// <summary>
		/// Accepts any int: "" or "abc" give Empty, but "-5" gives port -5, unlike FromAddress.
		/// </summary>
		public static TcpPort Parse( string s )
		{
			var isOk = int.TryParse( s, out int port );
			if ( s.IsNotNullOrEmpty() && isOk )
			{
				return new TcpPort( port );
			}

			return Empty;
		}

		public static TcpPort Parse( string s, TcpPort defaultPort )
		{
			var isOk = int.TryParse( s, out int port );
			return s.IsNotNullOrEmpty() && isOk ? new TcpPort( port ) : defaultPort;
		}

		// "0.0.0.0:1234"
		public static TcpPort FromAddress( string address, TcpPort defaultPort = new TcpPort() )
		{
			if ( address.IsNotNullOrEmpty() )
			{
				string[] strings = address.Split( new[] {':'}, StringSplitOptions.RemoveEmptyEntries );
				// Accepts 1 to 65535, so "host:0" or "host:70000" fall back to defaultPort.
				if ( ( strings.Length > 1 ) && int.TryParse( strings[ 1 ], out int port ) )
					if ( port > 0 && port < Math.Pow( 2, 16 ) )
					{
						return new TcpPort( port );
					}
			}

			return defaultPort;
		}

		/// <summary>
		/// FromInt(0, 502) yields 502; FromInt(0) yields Empty.
		/// </summary>
		public static TcpPort FromInt( int port, int fallbackPort = 0 ) => new TcpPort( port != 0 ? port : fallbackPort );

		public TcpPort IfEmpty( TcpPort other )
		{
			if ( IsEmpty )
			{
				return other;
			}

			return this;
		}

		public int ToInt() => _port;

		public int ToIntOrDefault( int defaultValue )
		{
			// A zero default is rejected because it would return the Empty port number again.
			if ( defaultValue == 0 )
			{
				throw new ArgumentException( "Invalid default port, must be != 0" );
			}

			if ( IsEmpty )
			{
				return defaultValue;
			}

			return _port;
		}

		/// <summary>
		/// Keeps the low 16 bits: port 70000 becomes 4464.
		/// </summary>
		public ushort ToUShort() => (ushort) _port;

		public string ToStorageString() => ToString();

		#region IEquatable

		public bool Equals( TcpPort other ) => _port == other._port;

		public override bool Equals( object obj )
		{
			if ( ReferenceEquals( null, obj ) )
			{
				return false;
			}

			return obj is TcpPort && Equals( (TcpPort) obj );
		}

		public override int GetHashCode() => _port;

		#endregion

		public override string ToString() => _port.ToString( CultureInfo.InvariantCulture );

		[SuppressMessage( "ReSharper", "ParameterHidesMember" )]
		public static bool operator ==( TcpPort left, TcpPort right ) => left.Equals( right );

		[SuppressMessage( "ReSharper", "ParameterHidesMember" )]
		public static bool operator !=( TcpPort left, TcpPort right ) => !left.Equals( right );
	}
}
