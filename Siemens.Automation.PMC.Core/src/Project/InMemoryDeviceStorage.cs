/*
 * Loads a device from values set on this object rather than from a persisted project. Callers fill
 * Name, Properties and the communication settings, and the load methods copy them onto the device.
 * The name is applied only when set and each property pair in insertion order. Widgets are reset
 * to defaults, and a communication interface is chosen from the three settings. Links and cloud
 * data are not loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
  public class InMemoryDeviceStorage : IDeviceStorage
  {
    public string Name { get; set; }

    public IComInterface ComInterface { get; set; }

    public IComInterfaceDataProvider ComInterfaceDataProvider { get; set; }

    public PropertiesCollection Properties { get; set; }

    public DeviceInterfaceId DeviceInterfaceId { get; set; }

    public InMemoryDeviceStorage()
    {
      Properties = new PropertiesCollection();
    }

    Task IProjectItemStorage.LoadNameAsync(IProjectItem projectItem)
    {
      // A null Name leaves the project item's existing name unchanged.
      if (Name != null)
      {
        projectItem.Name = Name;
      }

      return Task.CompletedTask;
    }

    Task IProjectItemStorage.LoadLinksAsync(IProjectItem projectItem)
    {
      return Task.CompletedTask;
    }

    Task IParameterSetContainerStorage.LoadPropertiesAsync(IParameterSetContainer parameterSetContainer, IParameterSetItemInstances properties)
    {
      foreach (var item in Properties)
      {
        // Each pair is looked up by property name and written through its storage value. When
        // Properties holds duplicate names, the later pair is applied after the earlier one.
        var p = ((IStorageItem)properties.Get<IProperty>(item.Item1)).Value;
        p.SetValue(item.Item2, false);
      }

      return Task.CompletedTask;
    }

    async Task IParameterSetContainerStorage.LoadWidgetsAsync(IParameterSetContainer parameterSetContainer, IWidgetInstances widgets)
    {
      // No widget data is kept here, so widgets always start from their defaults.
      await widgets.ResetToDefaultsAsync().ConfigureAwait(false);
    }

    async Task IDeviceStorage.LoadComInterfaceAsync(IDevice device, IComInterfaceFactory comInterfaceFactory)
    {
      // An explicit ComInterface wins. Otherwise the factory builds one and receives
      // DeviceInterfaceId only when it is not Empty. ComInterfaceDataProvider is passed as is,
      // even when null.
      if (this.ComInterface != null)
      {
        await device.SetComInterfaceAsync(this.ComInterface).ConfigureAwait(false);
      }
      else if (this.DeviceInterfaceId == DeviceInterfaceId.Empty)
      {
        await device.SetComInterfaceAsync(comInterfaceFactory.Create(device.TypeId, ComInterfaceDataProvider)).ConfigureAwait(false);
      }
      else
      {
        await device.SetComInterfaceAsync(comInterfaceFactory.Create(device.TypeId, this.DeviceInterfaceId, ComInterfaceDataProvider)).ConfigureAwait(false);
      }
    }

    Task IDeviceStorage.LoadCloudDataAsync(IDevice device, ICloudData cloudData)
    {
      return Task.CompletedTask;
    }


    /// <summary>
    /// The typed tuple overloads let a collection initializer take entries such as ("Name",
    /// "value") or a name paired with a MacAddress; other value types go through Add(string,
    /// object). Duplicate names are kept as separate entries.
    /// </summary>
    public class PropertiesCollection : IEnumerable<(string PropertyName, object Value)>
    {
      public void Add((string PropertyName, string Value) valueTuple)
      {
        Add(valueTuple.PropertyName, valueTuple.Value);
      }

      public void Add((string PropertyName, MacAddress Value) valueTuple)
      {
        Add(valueTuple.PropertyName, valueTuple.Value);
      }

      public void Add(string key, object value)
      {
        _values.Add((key, value));
      }

      public IEnumerator<(string PropertyName, object Value)> GetEnumerator()
      {
        return _values.GetEnumerator();
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
        return GetEnumerator();
      }

      private readonly List<(string PropertyName, object Value)> _values = new List<(string PropertyName, object Value)>();
    }
  }
}
