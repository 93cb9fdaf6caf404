/*
 * Value-type id for the relation a link expresses between project items, compared by its integer.
 * It names a fixed set of relations, pairs them through Inverse for maintaining back-links, and
 * round-trips through storage as a plain integer string.
 */
using System;
using System.Globalization;

namespace Siemens.Automation.PMC.Core.Project
{
    public struct RelationId
    {
        public static readonly RelationId Empty = default(RelationId);
        public static readonly RelationId Parent = new RelationId(1);
        public static readonly RelationId Children = new RelationId(2);
        public static readonly RelationId GatewayParent = new RelationId(3);
        public static readonly RelationId GatewayChildren = new RelationId(4);
        public static readonly RelationId ProjectProperties = new RelationId(5);
        public static readonly RelationId MappingCOM800 = new RelationId(6);

        private readonly int _id;

        /// <summary>
        /// Parent and GatewayParent are the only relations flagged unique.
        /// </summary>
        public bool IsUnique => this == Parent || this == GatewayParent;

        /// <summary>
        /// Parent and Children invert each other, as do GatewayParent and GatewayChildren;
        /// MappingCOM800 is its own inverse; ProjectProperties and unnamed ids give Empty.
        /// ProjectItems uses this to rewrite the partner side of a link.
        /// </summary>
        public RelationId Inverse
        {
            get
            {
                if (this == Parent)
                {
                    return Children;
                }

                if (this == Children)
                {
                    return Parent;
                }

                if (this == GatewayParent)
                {
                    return GatewayChildren;
                }

                if (this == GatewayChildren)
                {
                    return GatewayParent;
                }

                if (this == MappingCOM800)
                {
                    return MappingCOM800;
                }

                return Empty;
            }
        }

        private RelationId(int id)
        {
            _id = id;
        }

        public static RelationId FromStorageString(string s)
        {
            // Any integer is accepted, named or not: "9" yields an id that ToString prints as "9";
            // non-numeric text gives Empty.
            return int.TryParse(s, out var value) ? new RelationId(value) : Empty;
        }

        public override string ToString()
        {
            // Display only: Children prints "Children" here but stores as "2" through
            // ToStorageString.
            if (this == Empty)
            {
                return nameof(Empty);
            }

            if (this == Parent)
            {
                return nameof(Parent);
            }

            if (this == Children)
            {
                return nameof(Children);
            }

            if (this == GatewayParent)
            {
                return nameof(GatewayParent);
            }

            if (this == GatewayChildren)
            {
                return nameof(GatewayChildren);
            }

            if (this == ProjectProperties)
            {
                return nameof(ProjectProperties);
            }

            if (this == MappingCOM800)
            {
                return nameof(MappingCOM800);
            }

            return _id.ToString(CultureInfo.InvariantCulture);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            // Only a boxed RelationId can be equal; any other type gives false.
            return obj is RelationId && Equals((RelationId)obj);
        }

        public override int GetHashCode()
        {
            return _id;
        }

        public static bool operator ==(RelationId left, RelationId right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(RelationId left, RelationId right)
        {
            return !left.Equals(right);
        }

        // needed to load relation id from storage
        public string ToStorageString()
        {
            return _id.ToString(CultureInfo.InvariantCulture);
        }

        private bool Equals(RelationId other)
        {
            return _id == other._id;
        }
    }
}
