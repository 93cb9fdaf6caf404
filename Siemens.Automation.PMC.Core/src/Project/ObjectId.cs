using System;
using System.Diagnostics;

namespace Siemens.Automation.PMC.Core.Project
{
    /// <summary>
    /// A struct that identifies an object by a guid.
    /// </summary>
    [DebuggerDisplay("{ToString()}")]
    public readonly struct ObjectId : IComparable<ObjectId>
    {
        /// <summary>
        /// An empty object id.
        /// <para/>
        /// Note: May not be used to store an object.
        /// </summary>
        public static readonly ObjectId Empty;

        private readonly Guid _guid;

        /// <summary>
        /// Gets a value indicating whether this instance is empty, which means that this is not a valid content id.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // Empty is the default struct, whose guid is all zeros; an id built from
                // Guid.Empty is therefore also empty.
                return this == Empty;
            }
        }

        private ObjectId(Guid guid)
        {
            _guid = guid;
        }

        /// <summary>
        /// Creates a new object id.
        /// </summary>
        /// <returns></returns>
        public static ObjectId Create()
        {
            return new ObjectId(Guid.NewGuid());
        }

        /// <summary>
        /// Created an object id from a guid.
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public static ObjectId FromGuid(Guid guid)
        {
            return new ObjectId(guid);
        }

        /// <summary>
        /// Parses the specified value into an object id.
        /// If <paramref name="value"/> is <see langword="null"/> or <see cref="string.Empty"/>, <see cref="Empty"/> is returned.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static ObjectId Parse(string value)
        {
            // Malformed text gives Empty rather than an exception, so callers have to check
            // IsEmpty.
            if (value.IsNotNullOrEmpty() && Guid.TryParse(value, out Guid result))
            {
                return new ObjectId(result);
            }

            return Empty;
        }

        /// <summary>
        /// Compares the two given items.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public int CompareTo(ObjectId other)
        {
            // Orders by Guid comparison, which matches the equality below, so sorted and hashed
            // collections treat the same ids as equal.
            return _guid.CompareTo(other._guid);
        }

        /// <summary>
        /// Checks if two object ids are the same.
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool operator ==(ObjectId left, ObjectId right)
        {
            return left.Equals(right);
        }

        /// <summary>
        /// Checks if two object ids are not the same.
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool operator !=(ObjectId left, ObjectId right)
        {
            return !left.Equals(right);
        }

        /// <summary>
        /// Checks if an object id equals another value.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(ObjectId other)
        {
            return _guid.Equals(other._guid);
        }

        /// <summary>
        /// Checks if an object id equals another value.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // A boxed ObjectId compares by guid; any other type is unequal.
            return obj is ObjectId field && Equals(field);
        }

        /// <summary>
        /// Gets a hash code for this instance.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            return _guid.GetHashCode();
        }

        /// <summary>
        /// Gets a string representation of this instance.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return _guid.ToString();
        }

        public Guid ToGuid()
        {
            return _guid;
        }
    }
}
