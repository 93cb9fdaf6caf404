using System;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Storage.Splx
{
    /// <summary>
    /// A relationship type denotes a specific way that two objects are logically linked to each other internally.
    /// </summary>
    public struct RelationshipType
    {
        #region 'id' type constructor

        /// <summary>
        /// The relationship URI; null only for Empty, and equality and hashing go by this string
        /// alone.
        /// </summary>
        private readonly string _id;

        internal RelationshipType(string id)
        {
            _id = id;
        }

        #endregion

        #region Static instances of types

        /// <summary>
        /// Represents an empty relationship type.
        /// </summary>
        public static readonly RelationshipType Empty = default(RelationshipType);

        /// <summary>
        /// Represents that the primary object is the parent of the other.
        /// </summary>
        public static readonly RelationshipType Parent =
            new RelationshipType("http://powerconfig.de/package/2013/relationships/Parent");

        /// <summary>
        /// Represents that the primary object is a child of the other.
        /// </summary>
        public static readonly RelationshipType Children =
            new RelationshipType("http://powerconfig.de/package/2013/relationships/Children");

        /// <summary>
        /// Represents that the primary object is the gateway parent of the other.
        /// </summary>
        public static readonly RelationshipType GatewayParent =
            new RelationshipType("http://powerconfig.de/package/2013/relationships/GatewayParent");

        /// <summary>
        /// Represents that the primary object is a gateway child of the other.
        /// </summary>
        public static readonly RelationshipType GatewayChildren =
            new RelationshipType("http://powerconfig.de/package/2013/relationships/GatewayChildren");

        /// <summary>
        /// Represents that the primary object is the project properties container of the other.
        /// </summary>
        public static readonly RelationshipType ProjectProperties =
            new RelationshipType("http://powerconfig.de/package/2013/relationships/ProjectProperties");

        public static readonly RelationshipType MappingCOM800 =
            new RelationshipType("http://powerconfig.de/package/2013/relationships/MappingCOM800");

        #endregion

        /// <summary>
        /// Gets the reciprocal relationship type.
        /// </summary>
        public RelationshipType Inverse
        {
            // Each parent/child pair maps to its opposite and MappingCOM800 maps to itself;
            // ProjectProperties and Empty have no inverse and give Empty.
            get
            {
                if (this == Parent)
                    return Children;
                if (this == Children)
                    return Parent;
                if (this == GatewayParent)
                    return GatewayChildren;
                if (this == GatewayChildren)
                    return GatewayParent;
                if (this == MappingCOM800)
                    return MappingCOM800;
                return Empty;
            }
        }

        /// <summary>
        ///转换为relationshipType
        /// </summary>
        /// <param name="relationId">关系类型.</param>
        /// <returns>the relationshipType.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if the relationId isn't contained by relationshipType</exception>
        internal static RelationshipType FromRelationId(RelationId relationId)
        {
            // Covers every relation id that ToRelationId can return, plus ProjectProperties; any
            // other value throws.
            if (relationId == RelationId.Empty)
                return Empty;
            if (relationId == RelationId.Parent)
                return Parent;
            if (relationId == RelationId.Children)
                return Children;
            if (relationId == RelationId.GatewayParent)
                return GatewayParent;
            if (relationId == RelationId.GatewayChildren)
                return GatewayChildren;
            if (relationId == RelationId.ProjectProperties)
                return ProjectProperties;
            if (relationId == RelationId.MappingCOM800)
                return MappingCOM800;

            throw new ArgumentOutOfRangeException(nameof(_id));
        }

        #region 'ToString' and 'ToIdString' methods

        /// <summary>
        /// ProjectProperties and Empty both give an empty string, so this text cannot tell them
        /// apart.
        /// </summary>
        public override string ToString()
        {
            if (this == Parent)
                return "Parent";
            else if (this == Children)
                return "Children";
            else if (this == GatewayParent)
                return "GatewayParent";
            else if (this == GatewayChildren)
                return "GatewayChildren";
            else if (this == MappingCOM800)
                return "MappingCOM800";
            return "";
        }

        /// <summary>
        /// Returns the URI string, or null for Empty.
        /// </summary>
        public string ToIdString()
        {
            return _id;
        }

        /// <summary>
        /// ProjectProperties is not listed here, so it maps to RelationId.Empty and does not
        /// round-trip through FromRelationId.
        /// </summary>
        public RelationId ToRelationId()
        {
            if (this == Parent)
                return RelationId.Parent;
            if (this == Children)
                return RelationId.Children;
            if (this == GatewayParent)
                return RelationId.GatewayParent;
            if (this == GatewayChildren)
                return RelationId.GatewayChildren;
            if (this == MappingCOM800)
                return RelationId.MappingCOM800;
            return RelationId.Empty;
        }

        #endregion

        #region 'GetHashCode' and 'Equals' methods

        /// <summary>
        /// Ordinal string comparison of the URIs; two Empty values are equal because both ids are
        /// null.
        /// </summary>
        public bool Equals(RelationshipType other)
        {
            return string.Equals(_id, other._id);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            return obj is RelationshipType && Equals((RelationshipType)obj);
        }

        public override int GetHashCode()
        {
            // Null ids hash to 0 so Empty can be used as a dictionary key.
            return _id == null ? 0 : _id.GetHashCode();
        }

        #endregion

        #region 'Comparison' operators

        // ReSharper disable once MemberHidesStaticFromOuterClass
        public static bool operator ==(RelationshipType left, RelationshipType right)
        {
            return left.Equals(right);
        }

        // ReSharper disable once MemberHidesStaticFromOuterClass
        public static bool operator !=(RelationshipType left, RelationshipType right)
        {
            return !left.Equals(right);
        }

        #endregion
    }
}
