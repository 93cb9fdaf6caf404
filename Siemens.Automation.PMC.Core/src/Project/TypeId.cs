/*
 * Identifies a device or item type by an integer and keeps a process-wide registry mapping each
 * registered id to its registration data and to a task that loads its type info. Register fills
 * both maps, and the static constructor registers Empty (0) and Project (1) before any other use.
 * Lookups for unregistered ids fall back to Empty's info, so unknown ids still get a product name.
 * The extension methods read product name, identifiers, parameter set and dependencies from that
 * info.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.ParameterSet;
using System.Globalization;

namespace Siemens.Automation.PMC.Core.Project
{
    /// <summary>
    /// Equality, ordering and hashing use only the integer, so registration data never affects
    /// comparisons.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{_id}: {GetInfoAsync().Result.GetDeviceProductName(null)}")]
    public struct TypeId : IComparable<TypeId>
    {
        public static readonly TypeId Empty = new TypeId(0);
        public static readonly TypeId Project = new TypeId(1);

        /// <summary>
        /// メモリー上のデータです。
        /// </summary>
        private static readonly ConcurrentDictionary<TypeId, TypeIdInfoRegistrationData> _data = new ConcurrentDictionary<TypeId, TypeIdInfoRegistrationData>();

        /// <summary>
        /// メモリー上のデータに依存します。
        /// </summary>
        private static readonly ConcurrentDictionary<TypeId, Task<TypeIdInfo>> _info = new ConcurrentDictionary<TypeId, Task<TypeIdInfo>>();

        private readonly Int32 _id;

        private TypeId(int id)
        {
            _id = id;
        }

        public static TypeId FromInt(int typeId) => new TypeId(typeId);

        /// <summary>
        /// Scans registered types other than Empty and Project, in no fixed order, and returns the
        /// first whose VariantList or VariantList_Module drop-down holds a visible item whose value
        /// equals mlfb exactly; Empty when none match. Each type's info task is awaited, so this
        /// may wait for parameter sets to load.
        /// </summary>
        public static async Task<TypeId> FromMlfbAsync(string mlfb)
        {
            foreach (var typeId in GetAll())
            {
                var parameterSet = await typeId.GetParameterSetAsync().ConfigureAwait(false);
                // Types registered without a parameter set name have no set and are skipped.
                if (parameterSet == null)
                    continue;

                var dropDownList = parameterSet.DropDownCollectionTree.Get<DropDownList>("VariantList");
                if (dropDownList != null)
                {
                    if (dropDownList.Cast<DropDownListItem>().Any(x => !x.Hidden && x.ValueMember == mlfb))
                        return typeId;
                }

                dropDownList = parameterSet.DropDownCollectionTree.Get<DropDownList>("VariantList_Module");
                if (dropDownList != null)
                {
                    if (dropDownList.Cast<DropDownListItem>().Any(x => !x.Hidden && x.ValueMember == mlfb))
                        return typeId;
                }
            }
            return Empty;
        }

        public static TypeId Parse(String value) => Parse(value, CultureInfo.InvariantCulture);
        
        public static TypeId Parse(String value, CultureInfo culture)
        {
            // Numeric text becomes an id directly, registered or not; e.g. "42" gives TypeId 42.
            if (int.TryParse(value, out int id))
            {
                return new TypeId(id);
            }
            else
            {
                // Otherwise matches, ignoring case, any product identifier or the product name in
                // culture; Project is excluded, and no match yields default, which equals Empty.
                return _info.Keys.FirstOrDefault(typeId => typeId != Project && (
                    typeId.GetIdentifierAsync().Result.Any(x => String.Compare(x, value, CultureInfo.InvariantCulture, CompareOptions.OrdinalIgnoreCase) == 0) ||
                    String.Compare(typeId.GetDefaultTextAsync(culture).Result, value, CultureInfo.InvariantCulture, CompareOptions.OrdinalIgnoreCase) == 0));
            }
        }

        /// <summary>
        /// Registering an id again replaces both entries and starts a new info load; the load runs
        /// in the background, so this returns at once.
        /// </summary>
        public static TypeId Register(Int32 storageId, TypeIdInfoRegistrationData data)
        {
            var typeId = new TypeId(storageId);
            _data[typeId] = data;
            _info[typeId] = TypeIdInfo.CreateAsync(data);
            return typeId;
        }

        public static IEnumerable<TypeId> GetAll() => _info.Keys.Where(x => x != Empty && x != Project);

        public override String ToString() => _id.ToString(System.Globalization.CultureInfo.InvariantCulture);

        public String ToString(String format) => _id.ToString(format, System.Globalization.CultureInfo.InvariantCulture);

        public bool Equals(TypeId other) => _id == other._id;

        public bool Equals(Int32 other) => _id == other;

        public int CompareTo(TypeId other) => _id.CompareTo(other._id);

        /// <summary>
        /// Only a boxed TypeId can be equal; any other object, including a boxed int, is not.
        /// </summary>
        public override bool Equals(object obj) => obj != null && obj is TypeId && Equals((TypeId)obj);

        public override Int32 GetHashCode() => _id;

        public static bool operator ==(TypeId left, TypeId right) => left.Equals(right);

        public static bool operator !=(TypeId left, TypeId right) => !left.Equals(right);

        /// <summary>
        /// Lets code compare with an integer directly, e.g. typeId == 0 is true for Empty.
        /// </summary>
        public static bool operator ==(TypeId left, int right) => left.Equals(right);

        public static bool operator !=(TypeId left, int right) => !left.Equals(right);

        public int ToInt() => _id;

        /// <summary>
        /// まだ実装されていないデバイスに安全にアクセスするために使用される場合がある。
        /// </summary>
        internal Task<TypeIdInfo> GetInfoAsync()
        {
            // An unregistered id gets Empty's info task, whose product name comes from the
            // UnknownDevice resource.
            if (_info.TryGetValue(this, out Task<TypeIdInfo> result))
            {
                return result;
            }
            else
            {
                return Empty.GetInfoAsync();
            }
        }

        /// <summary>
        /// True when this id's loaded info is Empty's, which covers 0 and every unregistered id;
        /// blocks until both info tasks finish.
        /// </summary>
        public bool IsUnknown => GetInfoAsync().Result == Empty.GetInfoAsync().Result;

        internal void InvokeConfigureMethod(IDependencyBuilder builder)
        {
            // Requires a registered id: the dictionary indexer throws KeyNotFoundException
            // otherwise, unlike GetInfoAsync.
            TypeIdInfoRegistrationData data = _data[this];
            // Calls a static method by name on the configure type; nothing happens without such a
            // type, name or method.
            var methodInfo = data.ConfigureMethodName == null ? null : data.ConfigureType?.GetTypeInfo().GetDeclaredMethod(data.ConfigureMethodName);
            // Invoked as static with the builder as its only argument, so the method must take a
            // single parameter that accepts the builder.
            methodInfo?.Invoke(null, new object[] { builder });
        }

        /// <summary>
        /// Registers Empty with no parameter set and Project with the MasterData set, dependencies
        /// and configure type, so both exist before any lookup.
        /// </summary>
        static TypeId()
        {
            {
                var info = new TypeIdInfoRegistrationData()
                {
                    ProductName = (culture) => Resource.ResourceManager.GetString("UnknownDevice", culture),
                    ParameterSetName = "",
                };
                Register(0, info);
            }
            {
                var info = new TypeIdInfoRegistrationData()
                {
                    ConfigureType = typeof(MasterData.MasterData),
                    ProductName = (culture) => "Project",
                    ParameterSetName = "MasterData",
                    ParameterDependenciesName = "MasterData_Dependencies.xml",
                };
                Register(1, info);
            }
        }
    }

    /// <summary>
    /// Readers over a type's info; the non-async ones block on the load task.
    /// </summary>
    public static class TypeIdExtensions
    {
        /// <summary>
        /// 標準テキストを返します。
        /// </summary>
        public static string GetDefaultText(this TypeId typeId, CultureInfo? culture = null)
            => typeId.GetInfoAsync().Result.GetDeviceProductName(culture ?? CultureInfo.InvariantCulture).ToNotNull();

        /// <summary>
        /// 標準テキストを返します。
        /// </summary>
        public static async Task<string> GetDefaultTextAsync(this TypeId typeId, CultureInfo? culture = null)
            => (await typeId.GetInfoAsync().ConfigureAwait(false)).GetDeviceProductName(culture ?? CultureInfo.InvariantCulture).ToNotNull();

        /// <summary>
        /// Unless set at registration, this is a single entry holding the invariant-culture product
        /// name.
        /// </summary>
        public static async Task<string[]> GetIdentifierAsync(this TypeId typeId) 
            => (await typeId.GetInfoAsync().ConfigureAwait(false)).GetDeviceProductIdentifier();

        /// <summary>
        /// Blocks until the info has loaded; null when the type was registered without a parameter
        /// set.
        /// </summary>
        public static ParameterSet.ParameterSet GetParameterSet(this TypeId typeId) 
            => typeId.GetInfoAsync().Result.GetParameterSet();

        public static async Task<ParameterSet.ParameterSet> GetParameterSetAsync(this TypeId typeId) 
            => (await typeId.GetInfoAsync().ConfigureAwait(false)).GetParameterSet();

        public static async Task<IParameterDependencies> GetParameterDependenciesAsync(this TypeId typeId) 
            => (await typeId.GetInfoAsync().ConfigureAwait(false)).GetParameterDependencies();
    }
}
