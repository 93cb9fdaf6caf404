/*
 * Wraps a function group name and compares values by case-sensitive ordinal equality of that name.
 * Create maps a null or empty name to Empty, whose name is null, so Create("") == Empty and
 * default(FunctionGroup) == Empty.
 */
using System;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public struct FunctionGroup
    {
        // ReSharper disable once InconsistentNaming
        public static readonly FunctionGroup Empty;
        /// <summary>
        /// Because equality is case-sensitive, Create("read") != Read.
        /// </summary>
        public static readonly FunctionGroup Read = new FunctionGroup("READ");

        private readonly string _name;

        private FunctionGroup(string name)
        {
            _name = name;
        }

        public static FunctionGroup Create(string name)
        {
            // Keeps every nameless group equal to Empty instead of making a distinct empty-named
            // value.
            if (name.IsNullOrEmpty())
            {
                return Empty;
            }

            return new FunctionGroup(name);
        }

        public static bool operator ==(FunctionGroup lhs, FunctionGroup rhs)
        {
            return lhs.Equals(rhs);
        }

        public static bool operator !=(FunctionGroup lhs, FunctionGroup rhs)
        {
            return !lhs.Equals(rhs);
        }

        public bool Equals(FunctionGroup other)
        {
            return _name == other._name;
        }

        public override bool Equals(object? obj)
        {
            if (obj is FunctionGroup fc)
            {
                return Equals(fc);
            }

            return false;
        }

        public override int GetHashCode()
        {
            // A null name, as in Empty, hashes to 0, which matches Equals treating all null-named
            // values as equal.
            return _name?.GetHashCode() ?? 0;
        }
    }
}
