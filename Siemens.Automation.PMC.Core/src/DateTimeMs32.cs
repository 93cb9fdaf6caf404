/*
 * Represents a timestamp as two unsigned 32-bit values: whole seconds since the Unix epoch, and a
 * fraction of a second counted in units of 1/2^32 second. It converts to and from NodaTime
 * Instants at millisecond resolution. It reads and writes an 8-byte layout, seconds then fraction,
 * in either byte order. Values are ordered by seconds first, then by fraction, and Empty is the
 * epoch itself.
 */
using NodaTime;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;




namespace Siemens.Automation.PMC.Core
{
    public struct DateTimeMs32: IComparable<DateTimeMs32>
    {
        /// <summary>
        /// This is the number of fraction units in one second, so 2147483648 units make half a
        /// second.
        /// </summary>
        private static readonly double      _fractionSecondsDenominator = Math.Pow(2, 32);
        public static readonly DateTimeMs32 Empty = new DateTimeMs32(0, 0);



        private readonly uint _seconds;

        public UInt32 Seconds
        {
            get { return _seconds; }
        }

        private readonly uint _fractionalSeconds;

        public UInt32 FractionalSeconds
        {
            get { return _fractionalSeconds; }
        }



        public DateTimeMs32(uint seconds, uint fractionalSeconds)
        {
            _seconds                  = seconds;
            _fractionalSeconds        = fractionalSeconds;
        }

        /// <summary>
        /// Takes the 8 bytes after offset: the first 4 are the seconds, the next 4 the fraction. In
        /// the little-endian branch BitConverter throws an argument exception if fewer than 8 bytes
        /// remain.
        /// </summary>
        public DateTimeMs32(IEnumerable<byte> content, int offset = 0, Endianess endianess = Endianess.LittleEndian)
        {
            Byte[] bytes = content
                .Skip(offset)
                .Take(8)
                .ToArray();

            if(endianess == Endianess.BigEndian)
            {
                _seconds                  = BigEndianConverter.ToUInt(bytes, 0, 4);
                _fractionalSeconds        = BigEndianConverter.ToUInt(bytes, 4, 4);
            }
            else
            {
                _seconds                  = BitConverter.ToUInt32(bytes, 0);
                _fractionalSeconds        = BitConverter.ToUInt32(bytes, 4);
            }
        }

        /// <summary>
        /// Sub-millisecond detail is dropped. Example: an instant 500 ms past a whole second gives
        /// a fraction of 0.5 * 2^32 = 2147483648.
        /// </summary>
        public static DateTimeMs32 FromInstant(Instant value)
        {
            double totalSeconds = value.ToUnixTimeSeconds();
            double fractionSeconds = ((value.ToUnixTimeMilliseconds() % (1000)) / 1000.0);
            return new DateTimeMs32
                (
                    (uint)totalSeconds,
                    (uint)(fractionSeconds * _fractionSecondsDenominator)
                );
        }



        public static bool operator ==(DateTimeMs32 left, DateTimeMs32 right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(DateTimeMs32 left, DateTimeMs32 right)
        {
            return !left.Equals(right);
        }

        /// <summary>
        /// The fraction is compared only when the seconds are equal. CompareTo follows the same
        /// order. Only &lt;= and &gt;= are defined as ordering operators.
        /// </summary>
        public static bool operator <=(DateTimeMs32 lhs, DateTimeMs32 rhs)
        {
            if(lhs.Seconds < rhs.Seconds)
            {
                return true;
            }

            return lhs.Seconds == rhs.Seconds && lhs.FractionalSeconds <= rhs.FractionalSeconds;
        }

        public static bool operator >=(DateTimeMs32 lhs, DateTimeMs32 rhs)
        {
            if(lhs.Seconds > rhs.Seconds)
            {
                return true;
            }

            return lhs.Seconds == rhs.Seconds && lhs.FractionalSeconds >= rhs.FractionalSeconds;
        }



        public int CompareTo(DateTimeMs32 other)
        {
            int secondCompare = Seconds.CompareTo(other.Seconds);
            if(secondCompare == 0)
            {
                secondCompare = FractionalSeconds.CompareTo(other.FractionalSeconds);
            }

            return secondCompare;
        }

        public bool Equals(DateTimeMs32 other)
        {
            return _fractionalSeconds == other._fractionalSeconds && _seconds == other._seconds;
        }

        public override bool Equals(object obj)
        {
            if(ReferenceEquals(null, obj))
            {
                return false;
            }

            return obj is DateTimeMs32 && Equals((DateTimeMs32)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return ((int)_fractionalSeconds * 397) ^ (int)_seconds;
            }
        }

        /// <summary>
        /// Produces the same layout the byte constructor reads, which is why GetSize reports 8. Any
        /// Endianess value other than the two handled throws ArgumentOutOfRangeException.
        /// </summary>
        public IEnumerable<byte> GetBinary(Endianess endianess = Endianess.LittleEndian)
        {
            IEnumerable<byte> content;
            switch(endianess)
            {
                case Endianess.LittleEndian:
                    {
                        content = BitConverter.GetBytes(Seconds);
                        content = content.Concat(BitConverter.GetBytes(FractionalSeconds));
                        break;
                    }
                case Endianess.BigEndian:
                    {
                        content = BigEndianConverter.GetBytes(Seconds);
                        content = content.Concat(BigEndianConverter.GetBytes(FractionalSeconds));
                        break;
                    }
                default:
                    {
                        throw new ArgumentOutOfRangeException("endianess");
                    }
            }

            return content;
        }

        public Int32 GetSize()
        {
            return 8;
        }

        /// <summary>
        /// A zero fraction maps straight to whole seconds. Otherwise the fraction becomes truncated
        /// milliseconds. Example: seconds 10 with fraction 2147483648 give 10 * 1000 + 500 = 10500
        /// ms. The seconds are widened to long before multiplying, so large values do not overflow.
        /// </summary>
        public Instant ToUtc()
        {
            if(_fractionalSeconds == 0)
            {
                return Instant.FromUnixTimeSeconds(_seconds);
            }

            return Instant.FromUnixTimeMilliseconds((_seconds * 1000L) + (long)((_fractionalSeconds / _fractionSecondsDenominator) * 1000));
        }

        public override string ToString()
        {
            return ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Formats in UTC with three fractional digits and a literal Z suffix, through NodaTime's
        /// Instant formatting.
        /// </summary>
        public string ToString(CultureInfo cultureInfo)
        {
            return ToString("yyyy-MM-ddTHH:mm:ss.fff'Z'", cultureInfo);
        }

        public string ToString(string format, CultureInfo cultureInfo)
        {
            return ToUtc().ToString(format, cultureInfo);
        }
    }
}
