/*
 * In-memory copy of one package relationship that can be edited before it is written back. Each
 * setter flags the owning content's IsRelModified, but only when the value actually changes.
 * SplxRelationships.Flush later rebuilds the part's relationships from these objects. The Id is
 * kept for reading and XML output but is not passed to the package when relationships are
 * recreated.
 */
using System;
using System.IO.Packaging;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Storage.Splx
{
    public class SplxRelationship
    {
        /// <summary>
        /// May be null; in that case edits change the fields but flag nothing.
        /// </summary>
        private readonly SplxContent _content;
        private string _id;
        private RelationshipType _type;
        private Uri _sourceUri;
        private Uri _targetUri;
        private TargetMode _targetMode;

        public string Id
        {
            get => _id;
            set
            {
                // String equality, so assigning the same id leaves the content unflagged.
                if (_id != value)
                {
                    _id = value;
                    if (_content != null)
                    {
                        _content.IsRelModified = true;
                    }
                }
            }
        }

        public RelationshipType Type
        {
            get => _type;
            set
            {
                // RelationshipType is compared with its own equality, so only a different type
                // marks the content.
                if (_type != value)
                {
                    _type = value;
                    if (_content != null)
                    {
                        _content.IsRelModified = true;
                    }
                }
            }
        }

        public Uri SourceUri
        {
            get => _sourceUri;
            set
            {
                // Uri's inequality operator compares by value, so an equal URI in a different
                // instance does not flag a change.
                if (_sourceUri != value)
                {
                    _sourceUri = value;
                    if (_content != null)
                    {
                        _content.IsRelModified = true;
                    }
                }
            }
        }

        public Uri TargetUri
        {
            get => _targetUri;
            set
            {
                if (_targetUri != value)
                {
                    _targetUri = value;
                    if (_content != null)
                    {
                        _content.IsRelModified = true;
                    }
                }
            }
        }

        public TargetMode TargetMode
        {
            get => _targetMode;
            set
            {
                if (_targetMode != value)
                {
                    _targetMode = value;
                    if (_content != null)
                    {
                        _content.IsRelModified = true;
                    }
                }
            }
        }

        public SplxRelationship(SplxContent content, PackageRelationship rel)
        {
            _content = content;
            // The id is written to the field directly and bypasses the change flag; the other
            // values go through their setters.
            _id = rel.Id;
            // The package's relationship type string is wrapped in a RelationshipType.
            Type = new RelationshipType(rel.RelationshipType);
            SourceUri = rel.SourceUri;
            TargetUri = rel.TargetUri;
            TargetMode = rel.TargetMode;
        }

        /// <summary>
        /// Maps the link's RelationId to a RelationshipType and points at the link's target item.
        /// </summary>
        public SplxRelationship(SplxContent content, ProjectItemLink link): this(content, RelationshipType.FromRelationId(link.RelationId), link.TargetId)
        {
        }

        public SplxRelationship(SplxContent content, RelationshipType relType, ObjectId targetId)
        {
            // Unlike the other constructors, content must not be null here because its URI becomes
            // the source. The target is the target item's properties URI in internal mode, and Id
            // stays null until it is set.
            _content = content;
            Type = relType;
            SourceUri = content.GetUri();
            TargetUri = SplxProjectItem.GetUri(targetId);
            TargetMode = TargetMode.Internal;
        }

        public ObjectId GetSourceObjectId()
        {
            // Assumes the source URI is an item path of the form GetObjectIdFromUri reads.
            return SplxProjectItem.GetObjectIdFromUri(SourceUri);
        }

        public ObjectId GetTargetObjectId()
        {
            // Same assumption for the target URI, which the constructor above builds from
            // SplxProjectItem.GetUri.
            return SplxProjectItem.GetObjectIdFromUri(TargetUri);
        }
    }
}
