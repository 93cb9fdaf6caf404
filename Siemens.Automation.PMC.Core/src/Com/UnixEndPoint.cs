/*
 * Represents a Unix domain socket endpoint by its file name and converts it to and from the raw
 * SocketAddress form used by sockets. The raw form is two bytes that SocketAddress reserves for
 * the address family, then the UTF-8 name and a terminating zero byte.
 */
namespace Siemens.Automation.PMC.Core.Com
{
	using System;
	using System.Net;
	using System.Net.Sockets;
	using System.Text;

	public class UnixEndPoint : EndPoint
	{
		private string _fileName;

		public override AddressFamily AddressFamily => AddressFamily.Unix;

		public UnixEndPoint( string fileName )
		{
#pragma warning disable IDE1005
			if ( string.IsNullOrEmpty( fileName ) )
			{
				throw new ArgumentException( "Cannot be empty", nameof(fileName) );
			}
#pragma warning restore IDE1005

			_fileName = fileName;
		}

		public override EndPoint Create( SocketAddress address )
		{
			// A two-byte address holds no name; the field is set after construction because the
			// constructor rejects an empty name.
			if ( address.Size == 2 )
			{
				return new UnixEndPoint( "a" ) {_fileName = ""};
			}

			// Reads from offset 2 up to the first zero byte or the end, so a buffer without a
			// terminator still yields the full name.
			int length = address.Size - 2;
			var filenameBuffer = new byte[ length ];
			for ( int index = 0; index < filenameBuffer.Length; index++ )
			{
				filenameBuffer[ index ] = address[ index + 2 ];
				if ( filenameBuffer[ index ] == 0 )
				{
					length = index;
					break;
				}
			}

			return new UnixEndPoint( Encoding.UTF8.GetString( filenameBuffer, 0, length ) );
		}

		public override SocketAddress Serialize()
		{
			byte[] encodedFileName = Encoding.UTF8.GetBytes( _fileName );

			// Size is 2 + name + 1: "/tmp/s" encodes to 6 bytes and gives size 9.
			var socketAddress = new SocketAddress( AddressFamily, 2 + encodedFileName.Length + 1 );
			for ( int index = 0; index < encodedFileName.Length; index++ )
			{
				socketAddress[ 2 + index ] = encodedFileName[ index ];
			}

			socketAddress[ 2 + encodedFileName.Length ] = 0;

			return socketAddress;
		}

		public override string ToString() => _fileName;

		public override int GetHashCode() => _fileName.GetHashCode();

		public override bool Equals( object o )
		{
			if ( !( o is UnixEndPoint other ) )
			{
				return false;
			}

			return other._fileName == _fileName;
		}
	}
}
