/*
 * Caches breaker variants read from a zip archive embedded as an assembly resource. Each entry is
 * named by an order number and holds MCCBVariant elements, and a DefaultVariant entry holds
 * fallback data point variants. Variants are loaded lazily per order number on first request and
 * kept in two concurrent dictionaries, one keyed by order number and one by the six-field
 * configuration tuple. The IsValidOrderNumber overloads for partial configurations instead scan
 * all entry names once under a lock and answer from prefix sets. StringOrArray holds either one
 * string or a semicolon-split array.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Device.Sentron3VA.ParameterSet
{
    /// <summary>
    /// The constructors set exactly one of _value and _values; a default instance has both null.
    /// </summary>
    public struct StringOrArray
    {
        /// <summary>
        /// This cache is shared by all instances and holds only split results, so parsing the same
        /// semicolon text twice returns the same array instance.
        /// </summary>
        private static readonly Dictionary<string, StringOrArray> _cache = new Dictionary<string, StringOrArray>();

        private readonly string _value;

        private readonly string[] _values;

        public bool IsArray => _values != null;

        public StringOrArray(string value)
        {
            _value = value;
            _values = null;
        }

        public StringOrArray(string[] values)
        {
            _value = null;
            _values = values;
        }

        public static StringOrArray Parse(string s)
        {
            string splitter = ";";
            // Text without a semicolon stays a single uncached string. For example "a" gives a
            // single value, "a;b" gives the array {"a","b"}, and "a;" gives {"a",""} because empty
            // parts are kept.
            if (s.Contains(splitter))
            {
                if (!_cache.TryGetValue(s, out var value))
                {
                    value = new StringOrArray(s.Split(new string[1] { splitter }, System.StringSplitOptions.None));
                    _cache.Add(s, value);
                }

                return value;
            }

            return new StringOrArray(s);
        }

        public static bool operator ==(StringOrArray lhs, StringOrArray rhs)
        {
            return lhs.Equals(rhs);
        }

        public static bool operator !=(StringOrArray lhs, StringOrArray rhs)
        {
            return !lhs.Equals(rhs);
        }

        public bool Equals(StringOrArray other)
        {
            // Arrays are compared by reference, so two array forms are equal only when they share
            // one array; the Parse cache provides that for identical input text.
            return string.Equals(_value, other._value) && Equals(_values, other._values);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (obj is StringOrArray)
            {
                StringOrArray other = (StringOrArray) obj;
                return Equals(other);
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Uses the array's reference hash, in line with the reference comparison in Equals.
            return ((_value != null) ? _value.GetHashCode() : 0) * 397 ^ ((_values != null) ? _values.GetHashCode() : 0);
        }

        public override string ToString()
        {
            return _value ?? _values.ToString(";") ?? "";
        }

        /// <summary>
        /// A single value answers every index; the array form returns the element at index, with an
        /// empty string as the fallback passed to Get.
        /// </summary>
        public string ToString(int index)
        {
            if (_value != null)
            {
                return _value;
            }

            return _values.Get(index, "");
        }
    }

    public class Sentron3VAVariants
    {
        /// <summary>
        /// Only AddVariant fills this, so a configuration is found here only after its order number
        /// has been loaded once through the string path.
        /// </summary>
        private readonly ConcurrentDictionary<(DDC_Market, DDC_FrameSize, ETU_TYPE, DDC_In, DDC_Poles, DDC_Aic), Sentron3VAVariant> _variantsByConfiguration = new ConcurrentDictionary<(DDC_Market, DDC_FrameSize, ETU_TYPE, DDC_In, DDC_Poles, DDC_Aic), Sentron3VAVariant>();

        private readonly ConcurrentDictionary<string, Sentron3VAVariant> _variantsByOrderNumber = new ConcurrentDictionary<string, Sentron3VAVariant>();

        /// <summary>
        /// Guards the six prefix sets below, which EnsureOrderNumbers builds lazily.
        /// </summary>
        private readonly object _orderNumberLock = new object();

        private readonly Core.ParameterSet.ParameterSet _parameterSet;

        private readonly Assembly _assembly;

        private readonly string _fullResourceName;

        /// <summary>
        /// Each set holds a longer prefix of the configuration tuple taken from the zip entry
        /// names, from market alone up to all six fields.
        /// </summary>
        private HashSet<DDC_Market> _orderNumberMarket;

        private HashSet<(DDC_Market market, DDC_FrameSize frameSize)> _orderNumberFrameSize;

        private HashSet<(DDC_Market market, DDC_FrameSize frameSize, ETU_TYPE etuType)> _orderNumberEtuType;

        private HashSet<(DDC_Market market, DDC_FrameSize frameSize, ETU_TYPE etuType, DDC_In iN)> _orderNumberIn;

        private HashSet<(DDC_Market market, DDC_FrameSize frameSize, ETU_TYPE etuType, DDC_In iN, DDC_Poles poles)>
            _orderNumberPoles;

        private HashSet<(DDC_Market market, DDC_FrameSize frameSize, ETU_TYPE etuType, DDC_In iN, DDC_Poles poles
                , DDC_Aic aic)>
            _orderNumberAic;

        public Sentron3VADefaultVariant DefaultVariant { get; set; }

        public ICollection<Sentron3VAVariant> Variants => _variantsByOrderNumber.Values;

        private Sentron3VAVariants()
        {
        }

        public Sentron3VAVariants(Core.ParameterSet.ParameterSet parameterSet, Assembly assembly, string resourceName)
        {
            _parameterSet = parameterSet;
            // Without an assembly argument, the resource is read from the assembly that defines
            // this class; the full manifest name is resolved once here and reused by every later
            // archive read.
            _assembly = assembly ?? typeof(Sentron3VAVariants).GetTypeInfo().Assembly;
            _fullResourceName = _assembly.GetManifestResourceNameEndsWith(resourceName);
        }

        /// <summary>
        /// Only the default variant is read eagerly; order-number entries wait for GetVariant or
        /// IsValidOrderNumber.
        /// </summary>
        public static Sentron3VAVariants LoadFromResource(Core.ParameterSet.ParameterSet parameterSet, string resourceName,
            Assembly assembly = null)
        {
            var result = new Sentron3VAVariants(parameterSet, assembly, resourceName);

            using (var stream = result._assembly.GetManifestResourceStream(result._fullResourceName))
            using (var archive = new ZipArchive(stream))
            {
                // The entry name has no extension, so the call leaves "DefaultVariant" unchanged;
                // if the entry is missing, DefaultVariant stays null.
                var entry = archive.GetEntry(Path.GetFileNameWithoutExtension("DefaultVariant"));
                if (entry != null)
                {
                    using (var entryStream = entry.Open())
                    {
                        var document = XDocument.Load(entryStream);
                        var defaultVariant = new Sentron3VADefaultVariant
                        {
                            DataPointVariants = document.GetElement("DefaultVariant").Elements("DPV")
                                .Select(dpv => Sentron3VADataPointVariant.Load(dpv, parameterSet)).ToArray()
                        };
                        // This must be set before any LoadVariant call, since each loaded variant
                        // copies the DefaultVariant reference current at load time, and variants
                        // loaded earlier keep null.
                        result.DefaultVariant = defaultVariant;
                    }
                }
            }

            return result;
        }

        public Sentron3VAVariant GetVariant(string orderNumber)
        {
            // Only the first 12 characters form the cache key and the entry name, so longer order
            // numbers that share them map to the same variant.
            var orderNumberTmp = orderNumber.SubstringSafe(0, 12);

            if (_variantsByOrderNumber.TryGetValue(orderNumberTmp, out var result))
            {
                return result;
            }

            // On a miss, the archive entry is read and its variants are added under their own H
            // attribute. The second lookup returns null when no entry exists or when no loaded
            // variant carries exactly this key.
            LoadVariant(orderNumberTmp);
            _variantsByOrderNumber.TryGetValue(orderNumberTmp, out result);

            return result;
        }

        public Sentron3VAVariant GetVariant(DDC_Market market, DDC_FrameSize frameSize, ETU_TYPE etuType, DDC_In iN,
            DDC_Poles poles, DDC_Aic aic)
        {
            // This hits only for configurations already loaded; otherwise the tuple is turned into
            // an order number and resolved through the string overload, which also fills this
            // cache.
            var conf = (market, frameSize, etuType, iN, poles, aic);
            if (_variantsByConfiguration.TryGetValue(conf, out var result))
            {
                return result;
            }

            var orderNumber = Sentron3VAVariant.GetOrderNumber(market, frameSize, etuType, iN, poles, aic);
            return GetVariant(orderNumber);
        }

        public bool IsValidOrderNumber(string orderNumber)
        {
            var orderNumberTmp = orderNumber.SubstringSafe(0, 12);
            if (!_variantsByOrderNumber.ContainsKey(orderNumberTmp))
            {
                // The truncated order number is passed here, as in GetVariant, so the zip
                // entry name is looked up from the first 12 characters.
                LoadVariant(orderNumberTmp);

                return _variantsByOrderNumber.ContainsKey(orderNumberTmp);
            }

            return true;
        }

        public bool IsValidOrderNumber(DDC_Market market)
        {
            // Under the lock, the prefix sets are built on first use and only read afterwards; the
            // other partial overloads work the same way with longer tuples.
            lock (_orderNumberLock)
            {
                EnsureOrderNumbers();
                return _orderNumberMarket.Contains(market);
            }
        }

        public bool IsValidOrderNumber(DDC_Market market, DDC_FrameSize frameSize)
        {
            lock (_orderNumberLock)
            {
                EnsureOrderNumbers();
                return _orderNumberFrameSize.Contains((market, frameSize));
            }
        }

        public bool IsValidOrderNumber(DDC_Market market, DDC_FrameSize frameSize, ETU_TYPE etuType)
        {
            lock (_orderNumberLock)
            {
                EnsureOrderNumbers();
                return _orderNumberEtuType.Contains((market, frameSize, etuType));
            }
        }

        public bool IsValidOrderNumber(DDC_Market market, DDC_FrameSize frameSize, ETU_TYPE etuType, DDC_In iN)
        {
            lock (_orderNumberLock)
            {
                EnsureOrderNumbers();
                return _orderNumberIn.Contains((market, frameSize, etuType, iN));
            }
        }

        public bool IsValidOrderNumber(DDC_Market market, DDC_FrameSize frameSize, ETU_TYPE etuType, DDC_In iN,
            DDC_Poles poles)
        {
            lock (_orderNumberLock)
            {
                EnsureOrderNumbers();
                return _orderNumberPoles.Contains((market, frameSize, etuType, iN, poles));
            }
        }

        public bool IsValidOrderNumber(DDC_Market market, DDC_FrameSize frameSize, ETU_TYPE etuType, DDC_In iN,
            DDC_Poles poles, DDC_Aic aic)
        {
            lock (_orderNumberLock)
            {
                EnsureOrderNumbers();
                return _orderNumberAic.Contains((market, frameSize, etuType, iN, poles, aic));
            }
        }

        private void AddVariant(Sentron3VAVariant variant)
        {
            // The update factory returns the stored value, so the first variant added for a key
            // wins and later duplicates are dropped in both dictionaries.
            _variantsByConfiguration.AddOrUpdate(variant.GetPFEIPBTuple(), variant, (k, v) => v);
            _variantsByOrderNumber.AddOrUpdate(variant.OrderNumber, variant, (k, v) => v);
        }

        private void LoadVariant(string orderNumber)
        {
            // The resource stream and archive are opened anew on every call and disposed
            // afterwards, so each cache miss reads the zip again.
            using (var stream = _assembly.GetManifestResourceStream(_fullResourceName))
            using (var archive = new ZipArchive(stream))
            {
                // Path.GetFileNameWithoutExtension drops any directory part and any text after the
                // last dot before the entry lookup.
                var entry = archive.GetEntry(Path.GetFileNameWithoutExtension(orderNumber));
                if (entry != null)
                {
                    using (var entryStream = entry.Open())
                    {
                        var document = XDocument.Load(entryStream);
                        // One entry may contain several MCCBVariant elements, each added as its
                        // own variant; a missing H attribute gives an empty order number.
                        foreach (var variant in document.Descendants("MCCBVariant"))
                        {
                            var result = new Sentron3VAVariant
                            {
                                OrderNumber = variant.GetAttributeValue("H", ""),
                                DefaultVariant = DefaultVariant,
                                DataPointVariants = variant.Elements("DPV")
                                    .Select(dpv => Sentron3VADataPointVariant.Load(dpv, _parameterSet)).ToArray()
                            };
                            AddVariant(result);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Callers hold _orderNumberLock. The sets are rebuilt from scratch if any of them is null,
        /// so all six are filled together in one pass.
        /// </summary>
        private void EnsureOrderNumbers()
        {
            if (_orderNumberMarket == null || _orderNumberFrameSize == null || _orderNumberEtuType == null ||
                _orderNumberIn == null || _orderNumberPoles == null || _orderNumberAic == null)
            {
                _orderNumberMarket = new HashSet<DDC_Market>();
                _orderNumberFrameSize = new HashSet<(DDC_Market market, DDC_FrameSize frameSize)>();
                _orderNumberEtuType = new HashSet<(DDC_Market market, DDC_FrameSize frameSize, ETU_TYPE etuType)>();
                _orderNumberIn = new HashSet<(DDC_Market market, DDC_FrameSize frameSize, ETU_TYPE etuType, DDC_In iN
                    )>();
                _orderNumberPoles =
                    new HashSet<(DDC_Market market, DDC_FrameSize frameSize, ETU_TYPE etuType, DDC_In iN,
                        DDC_Poles poles)>();
                _orderNumberAic =
                    new HashSet<(DDC_Market market, DDC_FrameSize frameSize, ETU_TYPE etuType, DDC_In iN,
                        DDC_Poles poles, DDC_Aic aic)>();

                using (var stream = _assembly.GetManifestResourceStream(_fullResourceName))
                using (var archive = new ZipArchive(stream))
                {
                    foreach (var entry in archive.Entries)
                    {
                        // Every entry name other than DefaultVariant is decoded as an order number
                        // and is expected to yield all six fields. For example, two entries that
                        // differ only in poles add one element to each set from market through In,
                        // and two elements to the poles and Aic sets.
                        var orderNumber = entry.Name;
                        if (orderNumber == "DefaultVariant")
                        {
                            continue;
                        }

                        var market = Sentron3VAOrderNumber.GetMarket(orderNumber).Value;
                        _orderNumberMarket.Add(market);

                        var frameSize = Sentron3VAOrderNumber.GetFrameSize(orderNumber).Value;
                        _orderNumberFrameSize.Add((market, frameSize));

                        var etuType = Sentron3VAOrderNumber.GetEtuType(orderNumber).Value;
                        _orderNumberEtuType.Add((market, frameSize, etuType));

                        var iN = Sentron3VAOrderNumber.GetIn(orderNumber).Value;
                        _orderNumberIn.Add((market, frameSize, etuType, iN
                            ));

                        var poles = Sentron3VAOrderNumber.GetPoles(orderNumber).Value;
                        _orderNumberPoles.Add((market, frameSize, etuType, iN, poles));

                        var aic = Sentron3VAOrderNumber.GetBreakingCapacityClass(orderNumber).Value;
                        _orderNumberAic.Add((market, frameSize, etuType, iN, poles, aic));
                    }
                }
            }
        }
    }
}
