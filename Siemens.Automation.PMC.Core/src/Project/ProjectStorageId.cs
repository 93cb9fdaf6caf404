/*
 * Value-type id for a kind of project storage, equal whenever the wrapped integers match. Register
 * pairs an id with configuration data in one process-wide concurrent table, and Info reads that
 * table back.
 */
using System;
using System.Collections.Concurrent;

namespace Siemens.Automation.PMC.Core.Project
{
    public struct ProjectStorageId
    {
        /// <summary>
        /// Empty and InMemory are ids 0 and 1; their Info is only what Register stored for those
        /// ids.
        /// </summary>
        public static readonly ProjectStorageId Empty = new ProjectStorageId(0);
        public static readonly ProjectStorageId InMemory = new ProjectStorageId(1);

        private static readonly ConcurrentDictionary<ProjectStorageId, ProjectStorageIdInfo> _info = new ConcurrentDictionary<ProjectStorageId, ProjectStorageIdInfo>();

        private readonly int _id;

        /// <summary>
        /// An unregistered id falls back to what is registered for Empty.
        /// </summary>
        internal ProjectStorageIdInfo Info => _info.TryGetValue(this, out var info) ? info : Empty.Info;

        private ProjectStorageId(int id)
        {
            _id = id;
        }

        public static ProjectStorageId Register(int storageId, ProjectStorageIdInfoRegistrationData data)
        {
            var result = new ProjectStorageId(storageId);
            // Registering an id again replaces its previous info.
            _info[result] = ProjectStorageIdInfo.Create(data);
            return result;
        }

        public bool Equals(ProjectStorageId other)
        {
            return _id == other._id;
        }

        public bool Equals(int other)
        {
            return _id == other;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            return obj is ProjectStorageId && Equals((ProjectStorageId)obj);
        }

        /// <summary>
        /// The raw id serves as the hash, matching the integer equality.
        /// </summary>
        public override int GetHashCode()
        {
            return _id;
        }

        public static bool operator ==(ProjectStorageId left, ProjectStorageId right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(ProjectStorageId left, ProjectStorageId right)
        {
            return !left.Equals(right);
        }
        /// <summary>
        /// Allows comparing with a plain integer, e.g. InMemory == 1 is true.
        /// </summary>
        public static bool operator ==(ProjectStorageId left, int right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(ProjectStorageId left, int right)
        {
            return !left.Equals(right);
        }
    }
}
