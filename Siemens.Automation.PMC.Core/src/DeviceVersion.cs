/*
 * Represents a device version as a one-character prefix plus major, minor and revision numbers
 * from 0 to 255. The numbers are held in a System.Version whose Build component carries the
 * revision. Values come from three sources: a 4-byte form (prefix byte, then the three numbers), a
 * 3-byte form with the prefix fixed to 'V', or text such as "V1.2.3". ToArray writes the 4-byte
 * form back. Equality compares the prefix and all three numbers, and as an IConvertible it
 * supports only conversion to string.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;




namespace Siemens.Automation.PMC.Core
{
    public class DeviceVersion : IConvertible
    {
        /// <summary>
        /// Prints as V0.0.0.
        /// </summary>
        public static readonly DeviceVersion    Empty   = new DeviceVersion('V', 0, 0, 0);

        private readonly char                   _prefix;
        private readonly Version                _version;

        public DeviceVersion(char prefix, byte major, byte minor, byte revision)
        {
            // A zero character falls back to 'V', so a zero prefix byte reads the same as 'V'.
            _prefix                         = prefix == default(char) ? 'V' : prefix;
            _version                        = new Version(major, minor, revision);
        }

        /// <summary>
        /// Reads four bytes in order: prefix character, major, minor, revision. Example: bytes 0x56
        /// 0x01 0x02 0x03 give V1.2.3.
        /// </summary>
        public static DeviceVersion FromPmcVersion(IEnumerable<byte> bytes)
        {
            using(IEnumerator<byte> iEnumerator = bytes.GetEnumerator())
            {
                iEnumerator.MoveNext();
                char prefix = (char)iEnumerator.Current;

                iEnumerator.MoveNext();
                byte major = iEnumerator.Current;

                iEnumerator.MoveNext();
                byte minor = iEnumerator.Current;

                iEnumerator.MoveNext();
                byte revision = iEnumerator.Current;

                return new DeviceVersion(prefix, major, minor, revision);
            }
        }

        /// <summary>
        /// Reads three bytes (major, minor, revision) and always uses the 'V' prefix. Example:
        /// bytes 2, 0, 1 give V2.0.1.
        /// </summary>
        public static DeviceVersion FromSalesVersion(IEnumerable<byte> bytes)
        {
            using(IEnumerator<byte> iEnumerator = bytes.GetEnumerator())
            {
                iEnumerator.MoveNext();
                byte major = iEnumerator.Current;

                iEnumerator.MoveNext();
                byte minor = iEnumerator.Current;

                iEnumerator.MoveNext();
                byte revision = iEnumerator.Current;

                return new DeviceVersion('V', major, minor, revision);
            }
        }

        public static DeviceVersion Parse(string s)
        {
            if(s.IsNotNullOrEmpty())
            {
                // The pattern is not anchored, so the first match anywhere in the text is used:
                // "FW V4.1" yields V4.1.0. Only an uppercase letter counts as a prefix, so in
                // "v4.1" the letter is skipped and the result is V4.1.0 with the default prefix.
                Match matchResult = Regex.Match(s, @"([A-Z])?(\d+)\.(\d+)(\.(\d+))?");
                if(matchResult.Success)
                {
                    char prefix = matchResult.Groups[1].Value.IsNotNullOrEmpty() ? matchResult.Groups[1].Value[0] : 'V';
                    // byte.Parse throws OverflowException for any number above 255, as in
                    // "V300.1".
                    byte major = byte.Parse(matchResult.Groups[2].Value);
                    byte minor = byte.Parse(matchResult.Groups[3].Value);
                    byte revision = matchResult.Groups[5].Value.IsNotNullOrEmpty() ? byte.Parse(matchResult.Groups[5].Value) : (byte)0;

                    return new DeviceVersion(prefix, major, minor, revision);
                }
            }

            // Null or empty text, and text with no match, give null rather than an exception.
            return null;
        }

        public override string ToString()
        {
            return ToString(3);
        }

        /// <summary>
        /// Counts outside 1 to 3 fall back to 3. Example: V1.2.3 with 2 digits prints "V1.2", and
        /// with 0 digits prints "V1.2.3".
        /// </summary>
        public string ToString(int digits)
        {
            int digitsValue = digits;

            if(digitsValue <= 0 || digitsValue > 3)
            {
                digitsValue = 3;
            }

            return $"{_prefix}{_version.ToString(digitsValue)}";
        }

        /// <summary>
        /// This is the inverse of FromPmcVersion, with the revision taken from Version.Build.
        /// </summary>
        public byte[] ToArray()
        {
            return new[]
            {
                (byte)_prefix,
                (byte)_version.Major,
                (byte)_version.Minor,
                (byte)_version.Build
            };
        }

        public Version ToVersion()
        {
            return _version;
        }

        /// <summary>
        /// A null argument gives false; otherwise the prefix and the Version value must both match.
        /// </summary>
        public bool Equals(DeviceVersion other)
        {
            return !ReferenceEquals(null, other) && _prefix == other._prefix && Equals(_version, other._version);
        }

        public override bool Equals(object obj)
        {
            if(ReferenceEquals(null, obj))
            {
                return false;
            }

            if(ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requires the exact same runtime type, so an instance of a derived type never equals
            // a base instance.
            if(obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((DeviceVersion)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return (_prefix.GetHashCode() * 397) ^ (_version?.GetHashCode() ?? 0);
            }
        }

        /// <summary>
        /// Every IConvertible member except the two string conversions throws
        /// NotSupportedException, including GetTypeCode.
        /// </summary>
        TypeCode IConvertible.GetTypeCode()
        {
            throw new NotSupportedException();
        }

        bool IConvertible.ToBoolean(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        byte IConvertible.ToByte(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        char IConvertible.ToChar(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        DateTime IConvertible.ToDateTime(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        decimal IConvertible.ToDecimal(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        double IConvertible.ToDouble(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        short IConvertible.ToInt16(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        int IConvertible.ToInt32(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        long IConvertible.ToInt64(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        sbyte IConvertible.ToSByte(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        float IConvertible.ToSingle(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        string IConvertible.ToString(IFormatProvider provider)
        {
            // Text conversion ignores the provider and uses the three-part form.
            return ToString();
        }

        object IConvertible.ToType(Type conversionType, IFormatProvider provider)
        {
            if(conversionType == typeof(string))
            {
                return ToString();
            }

            throw new NotSupportedException();
        }

        ushort IConvertible.ToUInt16(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        uint IConvertible.ToUInt32(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        ulong IConvertible.ToUInt64(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }
    }
}
