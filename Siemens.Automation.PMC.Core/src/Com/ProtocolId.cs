using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using Siemens.Automation.PMC.Core.Logging;

namespace Siemens.Automation.PMC.Core.Com
{
  /// <summary>
  /// This struct represents an communication protocol and might be extended with further static member in your plug-in.
  /// </summary>
  public struct ProtocolId : IEquatable<ProtocolId>
  {
    /// <summary>
    /// The invalid protocol id.
    /// </summary>
    public static ProtocolId Empty;

    /// <summary>
    /// A shared registry for all protocol IDs, keyed by the integer ID. It is concurrent because
    /// plug-ins may register from any thread.
    /// </summary>
    private static readonly ConcurrentDictionary<ProtocolId, ProtocolIdInfo> _info;

    private readonly int _id;

    internal ProtocolIdInfo Info
    {
      get
      {
        ProtocolIdInfo info;
        // An unregistered ID falls back to the info of Empty, so ToStorageString gives "None"
        // instead of throwing.
        if (_info.TryGetValue(this, out info)) return info;
        return Empty.Info;
      }
    }

    /// <summary>
    /// Empty is ID 0 and is registered first as "None", so the fallback in Info always finds an
    /// entry.
    /// </summary>
    static ProtocolId()
    {
      Empty = new ProtocolId();
      _info = new ConcurrentDictionary<ProtocolId, ProtocolIdInfo>();
      var data = new ProtocolIdInfoRegistrationData {Name = "None"};
      // Registering ID 0 again would replace the "None" entry for every unknown ID.
      Register(0, data);
    }

    private ProtocolId(int id)
    {
      _id = id;
    }

    /// <summary>
    /// Convert a persisted storage id to the in-memory representation. Use it on initialization.
    /// </summary>
    /// <param name="id">The storage ID</param>
    /// <returns>The protocol ID representation</returns>
    public static ProtocolId FromStorageId(int id)
    {
      // No check against the registry is done; an unknown ID still builds, and its name resolves
      // to "None".
      return new ProtocolId(id);
    }

    /// <summary>
    /// Parses a protocol ID from a string.
    /// </summary>
    /// <param name="id"></param>
    /// <returns>The protocol ID representation</returns>
    public static ProtocolId Parse(string id)
    {
      // find the id
      var possibleId = _info.FirstOrDefault(x => x.Value.Name == id);
      // return it or empty if not found
      return possibleId.Key;
    }

    /// <summary>
    /// Registers a new protocol ID.
    /// </summary>
    /// <param name="id">does not conflict with an internal one</param>
    /// <param name="data">Registration data</param>
    public static ProtocolId Register(int id, ProtocolIdInfoRegistrationData data)
    {
      // A repeated ID overwrites the earlier registration without error.
      var value = new ProtocolId(id);
      _info[value] = ProtocolIdInfo.Create(data);
      return value;
    }

    /// <summary>
    /// Converts the in-memory representation to a storage string. This is needed for a project persistence.
    /// </summary>
    /// <returns>The string</returns>
    public string ToStorageString()
    {
      return Info.Name;
    }

    /// <summary>
    /// Checks if the ID represents the same protocol type.
    /// </summary>
    /// <param name="other">The other ID</param>
    /// <returns>True if all IDs are equal</returns>
    public bool Equals(ProtocolId other)
    {
      // Only the integer is compared, so IDs from FromStorageId, Parse and Register are equal
      // whenever their numbers match.
      return _id == other._id;
    }

    /// <summary>
    /// Compares this <see cref="ProtocolId"/> instance with any object.
    /// </summary>
    /// <param name="obj"></param>
    /// <returns>True if the object is the same</returns>
    public override bool Equals(object obj)
    {
     if (ReferenceEquals(null, obj)) return false;
      return obj is ProtocolId && Equals((ProtocolId) obj);
    }

    /// <summary>
    /// Returns a hash code of the equality relevant property.
    /// </summary>
    /// <returns>The hash code</returns>
    public override int GetHashCode()
    {
      // The ID itself is the hash, which keeps it consistent with Equals.
      return _id;
    }

    /// <summary>
    /// This is a more technical representation than the <see cref="ToStorageString"/> method.
    /// </summary>
    /// <returns>A string version of the inner ID</returns>
    public override string ToString()
    {
      return $"{_id}:{Info.Name}";
    }

    /// <summary>
    /// Implements the == operator.
    /// </summary>
    /// <param name="left"></param>
    /// <param name="right"></param>
    /// <returns></returns>
    public static bool operator ==(ProtocolId left, ProtocolId right)
    {
      return left.Equals(right);
    }

    /// <summary>
    /// Implements the != operator.
    /// </summary>
    /// <param name="left"></param>
    /// <param name="right"></param>
    /// <returns></returns>
    public static bool operator !=(ProtocolId left, ProtocolId right)
    {
      return !left.Equals(right);
    }
  }

  /// <summary>
  /// The protocol ID information.
  /// </summary>
  internal class ProtocolIdInfo
  {
    private readonly ProtocolIdInfoRegistrationData _data;

    public string Name => _data.Name;
    
    private ProtocolIdInfo(ProtocolIdInfoRegistrationData data)
    {
      _data = data;
    }

    internal static ProtocolIdInfo Create(ProtocolIdInfoRegistrationData data)
    {
      return new ProtocolIdInfo(data);
    }

    internal void InvokeConfigureMethod(IDependencyBuilder builder)
    {
      // The method is looked up by name only among methods declared on ConfigureType, not
      // inherited ones. Invoke passes null as the target, so it must be static and take one
      // builder argument. A missing method is skipped silently, but a null ConfigureType throws.
      var method = _data.ConfigureType.GetTypeInfo().GetDeclaredMethod(_data.ConfigureMethodName);
      method?.Invoke(null, new object[]{builder});
    }
  }

  /// <summary>
  /// This class represents the needed data for protocol ID registration.
  /// </summary>
  public class ProtocolIdInfoRegistrationData
  {
    /// <summary>
    /// Gets or sets the configure type. Usually your dependency injection type.
    /// </summary>
    public Type ConfigureType { get; set; }

    /// <summary>
    /// The configure method name. If not set the default name 'Configure' is used.
    /// </summary>
    public string ConfigureMethodName { get; set; } = "Configure";

    /// <summary>
    /// Gets or sets the name of the ID.
    /// </summary>
    public string Name { get; set; }
  }
}
