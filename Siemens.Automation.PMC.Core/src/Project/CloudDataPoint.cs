/*
 * Wraps a pollable data point for cloud upload, supplying its name, display text, display format,
 * unit and a stable identifier.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
    public class CloudDataPoint
    {
        private readonly IPollable _pollable;

        private static readonly MD5 _md5 = MD5.Create();

        /// <summary>
        /// Static, so identifiers generated for an object id and point name are shared by all
        /// instances until ResetCache clears them.
        /// </summary>
        private static readonly ConcurrentDictionary<(ObjectId objectId, string name), string> _idCache = 
            new ConcurrentDictionary<(ObjectId objectId, string name), string>();

        public string Id { get; set; }

        public string Name => _pollable.Name;

        /// <summary>
        /// Falls back to Scale when the pollable has no value format.
        /// </summary>
        public DisplayFormat DisplayFormat => (_pollable as IValueFormat)?.DisplayFormat ?? DisplayFormat.Scale;

        public string Unit
        {
            get
            {
                var unit = (_pollable as IValueFormat)?.Unit ?? "";
                // A null or empty unit is reported as "-".
                return !unit.IsNotNullOrEmpty() ? "-" : unit;
            }
        }

        public CloudDataPoint(IPollable pollable)
        {
            _pollable = pollable;
        }

        public string GetText(CultureInfo culture)
        {
            return _pollable is IParameterSetItem parameterSetItem ? parameterSetItem.GetText(culture) : _pollable.Name;
        }

        /// <summary>
        /// An explicit Id is returned first, then a cached id. Otherwise the MD5 hex of object id,
        /// name and a counter is tried for counter 0, 1, 2 and so on until the result is not in
        /// ids; if the counter-0 hash is taken, the counter-1 hash is used. The result is added to
        /// ids and cached.
        /// </summary>
        public string GetUniqueId(HashSet<string> ids, ObjectId objectId)
        {
            if (Id.IsNotNullOrEmpty())
                return Id;

            var key = (objectId, Name);
            if (_idCache.TryGetValue(key, out var id))
                return id;
            
            int counter = 0;

            do
            {
                // The shared MD5 instance is not thread safe, so it is used under a lock.
                lock (_md5)
                {
                    id = _md5.ComputeHash(Encoding.UTF8.GetBytes($"{objectId}_{Name}_{counter}")).ToHexString();
                }
                counter++;
            } while (ids.Contains(id));

            ids.Add(id);
            _idCache.AddOrUpdate(key, id, (x,y) => y);
            return id;
        }

        public static void ResetCache() => _idCache.Clear();
    }
}
