/*
 * Wraps a parameter-set data point for one container. Most IDataPoint and IDataPointAddress
 * queries are forwarded to the underlying DataPoint item, while Active and CanSend start from the
 * item and are then kept per instance. Polling dependencies come from this item's own children and
 * from the data points it names, which are looked up through the container's data point
 * collection. The device address is resolved asynchronously through the container and can be
 * redirected to the container's gateway parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project {
  public class DataPointInstance : ParameterSetItemInstance, IDataPoint, IPollable, IDataPointAddress {
    internal DataPoint DataPoint => (DataPoint)Item;

    internal DataPointInstance(IParameterSetItemInstances instances, DataPoint item)
      : base(instances, item) {

      ((IDataPoint)this).Active = item.Active;
      ((IDataPoint)this).CanSend = item.CanSend;
    }

    string IDataPoint.Name => DataPoint.Name;

    string IDataPoint.Mnemonic => DataPoint.Mnemonic;

    bool IDataPoint.Active { get; set; }

    bool IDataPoint.CanReceive => DataPoint.CanReceive;

    bool IDataPoint.CanSend { get; set; }

    IEnumerable<IPollable> IPollable.GetDependantPollables() {
      var self = DependantPollables();
      // Each named data point is added, followed by its own dependants, recursively; ToArray runs
      // these lookups right away, while the children part stays lazy until it is enumerated.
      var references =
        DataPoint.DataPointNames
          .Select(x => Instances.Container.DataPoints.Get<IPollable>(x))
          .SelectMany(x => new[] { x }.Concat(x.GetDependantPollables()))
          .ToArray();
      return self.Concat(references);
    }

    string IDataPointAddress.Name => DataPoint.Name;

    IReadOnlyCollection<string> IDataPointAddress.UniformNames => DataPoint.UniformNames;

    int IDataPointAddress.SourceId => DataPoint.SourceId;

    string IDataPointAddress.Category => DataPoint.RegisterCategory;

    ushort IDataPointAddress.RegisterAddress => DataPoint.RegisterAddress;

    ushort IDataPointAddress.RegisterCount => DataPoint.RegisterCount;

    ushort IDataPointAddress.SelectorAddress => DataPoint.SelectorAddress;

    ushort IDataPointAddress.SelectorId => DataPoint.SelectorId;

    /// <summary>
    /// These address fields are fixed constants here rather than values read from the DataPoint.
    /// </summary>
    ushort IDataPointAddress.ByteOffset => 0;

    ushort IDataPointAddress.ByteCount => ushort.MaxValue;

    ushort IDataPointAddress.BitOffset => ushort.MaxValue;

    ushort IDataPointAddress.BitCount => 0;

    uint IDataPointAddress.GroupMask => 0;

    FunctionCode IDataPointAddress.SupportedFunctionCode => DataPoint.SupportedFunctionCodes;

    async System.Threading.Tasks.Task<IDeviceAddress> IDataPointAddress.GetDeviceAddressAsync() {
      var device = Instances.Container as IDevice;
      // For GatewayDevice sources the address comes from the gateway parent found through the
      // device links; a container that is not an IDevice yields null.
      if (DataPoint.UseAddressOf == DeviceAddressSource.GatewayDevice && device != null)
        device = await (await device.GetLinksAsync().ConfigureAwait(false)).GetGatewayParentAsync().ConfigureAwait(false);

      if (device != null) {
        var comInterface = await device.GetComInterfaceAsync().ConfigureAwait(false);
        return comInterface.DeviceAddress;
      }

      return null;
    }

    /// <summary>
    /// Yields byte properties directly and, for each adjust parameter, the data point it names
    /// through IfNameRef.
    /// </summary>
    private IEnumerable<IPollable> DependantPollables() {
      foreach (var child in this) {
        if (child is IPropertyByte property)
          yield return property;
        if (child is IAdjust parameter)
          yield return Instances.Container.DataPoints.Get<IPollable>(parameter.IfNameRef);
      }
    }


  }
}
