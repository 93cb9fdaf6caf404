/*
 * Wraps any value in a Java.Lang.Object so it can be passed where Android needs a Java object,
 * such as a view Tag. Equality and hash code are based on the wrapped Value, so two holders of
 * equal values compare equal.
 */
using System;

namespace SentronA.Models
{
    public class ObjectHolder<T> : Java.Lang.Object, IEquatable<ObjectHolder<T>>
    {
        public T Value { get; set; }

        public ObjectHolder(T value)
        {
            Value = value;
        }

        public bool Equals(ObjectHolder<T> other)
        {
            return Value.Equals(other.Value);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((ObjectHolder<T>) obj);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public static bool operator ==(ObjectHolder<T> left, ObjectHolder<T> right)
        {
            // Both operators go through the static two-argument Equals, so two nulls are equal and
            // a single null is not.
            return Equals(left, right);
        }

        public static bool operator !=(ObjectHolder<T> left, ObjectHolder<T> right)
        {
            return !Equals(left, right);
        }
    }
}
