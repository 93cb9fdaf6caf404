/*
 * Value type that holds zero, one or several non-null items without allocating an array for the
 * single case. The sequence constructor drops nulls and picks a form: none leaves both fields
 * unset, one goes to _value, and two or more go to _values. Items, Count and FirstOrDefault read
 * whichever form is set. Equality compares _value with the default comparer and _values by
 * reference, which IsEmpty and IsNotEmpty rely on. The async extensions filter Items by asking
 * each element whether it is supported or visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public struct ObjectOrArray<T>
    {
        /// <summary>
        /// Default struct with _value at its default and _values null. IsEmpty compares against
        /// this instance.
        /// </summary>
        public static readonly ObjectOrArray<T> Empty = new ObjectOrArray<T>();

        private readonly T _value;
        private readonly T[] _values;

        /// <summary>
        /// The array form always holds at least two elements, so Count is either the array length
        /// or 0/1 for the single form.
        /// </summary>
        public int Count => IsArray ? _values.Length : _value == null ? 0 : 1;

        public bool IsArray => _values != null;

        public IEnumerable<T> Items
        {
            get
            {
                if (_values != null)
                    return _values;
                if (_value != null)
                    return new[] {_value};

                return Array.Empty<T>();
            }
        }

        public bool IsEmpty => this == Empty;
        public bool IsNotEmpty => this != Empty;

        /// <summary>
        /// Does not filter null, so passing null produces a value equal to Empty.
        /// </summary>
        public ObjectOrArray(T value)
        {
            _value = value;
            _values = null;
        }

        public ObjectOrArray(IEnumerable<T> values)
        {
            _value = default(T);
            _values = null;

            // For example, [a, null, b] is stored as the array [a, b], while [null, a] is stored
            // as the single value a.
            var resolved = values.Where(x => x != null).ToArray();

            if (resolved.Length == 1)
                _value = resolved[0];
            else if (resolved.Length > 1)
                _values = resolved;
        }

        /// <summary>
        /// Combines the existing Items with value through ConcatElement and passes the result to
        /// the sequence constructor. That constructor drops a null value and picks the single or
        /// array form again, so one item plus one more gives an array of two.
        /// </summary>
        public ObjectOrArray(ObjectOrArray<T> objectOrArray, T value) : this(objectOrArray.Items.ConcatElement(value).ToArray())
        {
        }

        public bool Equals(ObjectOrArray<T> other)
        {
            // The static object.Equals on the arrays falls back to reference equality, because
            // arrays do not override Equals. Two instances built separately from the same several
            // items are therefore unequal.
            return EqualityComparer<T>.Default.Equals(_value, other._value) && Equals(_values, other._values);
        }

        public override bool Equals(object obj)
        {
            return obj is ObjectOrArray<T> && Equals((ObjectOrArray<T>) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Uses the array's reference hash to match the reference comparison in Equals. The
                // factor 397 spreads the _value hash before the XOR.
                return (EqualityComparer<T>.Default.GetHashCode(_value) * 397) ^ (_values != null ? _values.GetHashCode() : 0);
            }
        }

        public static bool operator ==(ObjectOrArray<T> left, ObjectOrArray<T> right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(ObjectOrArray<T> left, ObjectOrArray<T> right)
        {
            return !left.Equals(right);
        }

        /// <summary>
        /// Throws on Empty, and on a single form holding a default value that compares equal to
        /// null.
        /// </summary>
        public T First()
        {
            var o = FirstOrDefault(); 
            
            if (o == null)
                throw new Exception("Object is null");
            
            return o;
        }

        public T FirstOrDefault()
        {
            // Indexing [0] cannot fail, because the array form is only created with two or more
            // elements.
            return IsArray ? _values[0] : _value;
        }

        public ObjectOrArray<U> Cast<U>()
        {
            // OfType keeps only the items that are a U and drops nulls. The sequence constructor
            // then picks the form again, so an array with just one U becomes the single form.
            return new ObjectOrArray<U>(Items.OfType<U>());
        }
    }

    public static class ObjectOrArrayExtensions
    {
        /// <summary>
        /// Will return the first in a set where IsSupported == true
        /// </summary>
        public static async Task<T> FirstOrDefaultSupportedAsync<T>(this ObjectOrArray<T> o) where T : class
        {
            // Items that do not implement IParameterSetItem never match, even when they support
            // polling.
            return await o.Items.FirstOrDefaultAsync(async x => x is IParameterSetItem y && await y.IsSupportedAsync().ConfigureAwait(false)).ConfigureAwait(false);
        }

        /// <summary>
        /// Will return the first in a set where IsVisible == true
        /// </summary>
        public static async Task<T> FirstOrDefaultVisibleAsync<T>(this ObjectOrArray<T> o) where T : class
        {
            return await o.Items.FirstOrDefaultAsync(async x => x is IParameterSetItem y && await y.IsVisibleAsync().ConfigureAwait(false)).ConfigureAwait(false);
        }

        /// <summary>
        /// The result is true when at least one item reports itself as supported.
        /// </summary>
        public static async Task<bool> IsSupportedAsync<T>(this ObjectOrArray<T> o) where T : IPollable
        {
            return await o.Items.AnyAsync(async x => await x.IsSupportedAsync().ConfigureAwait(false)).ConfigureAwait(false);
        }
    }
}
