/*
 * Compares items by a key that the selector derives from each, so items with equal keys count as
 * equal and get the same hash code.
 */
using System.Collections.Generic;
using System;

namespace Siemens.Automation.PMC.Core
{
    public class DelegateComparer<T, U> : IEqualityComparer<T>
    {
        private readonly Func<T, U> _selector;

        public DelegateComparer(Func<T, U> selector)
        {
            this._selector = selector;
        }

        public static DelegateComparer<T, U> Create(Func<T, U> selector)
        {
            return new DelegateComparer<T, U>(selector);
        }

        public bool Equals(T a, T b)
        {
            // The selector must return non-null keys, because Equals and GetHashCode are called on
            // its result.
            return _selector(a).Equals(_selector(b));
        }

        public int GetHashCode(T a)
        {
            return _selector(a).GetHashCode();
        }
    }
}
