/*
 * Wraps one byte as a data log identifier with value equality on that byte. Empty is the default
 * instance, whose id is 0, so it equals new DataLogId(0).
 */
using System;

namespace Siemens.Automation.PMC.Core.Com
{
    public struct DataLogId
    {
        public static readonly DataLogId Empty;
        private readonly byte _id;

        public DataLogId(byte id)
        {
            _id = id;
        }

        public byte ToByte()
        {
            return _id;
        }

        public bool Equals(DataLogId other)
        {
            return _id == other._id;
        }

        public override bool Equals(object obj)
        {
            // Objects that are not a boxed DataLogId, including null, compare unequal.
            return obj is DataLogId && Equals((DataLogId)obj);
        }

        public override int GetHashCode()
        {
            return _id.GetHashCode();
        }

        public static bool operator ==(DataLogId left, DataLogId right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(DataLogId left, DataLogId right)
        {
            return !left.Equals(right);
        }
    }
}
