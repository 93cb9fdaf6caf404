/*
 * Builds and holds the per-device services for one device, picking each implementation by the
 * owner's TypeId from the keyed collections given to the constructor. Construction only stores
 * those collections. Nothing is resolved until Init runs, so before then the getters and
 * GetService return null for every service. Init looks up each service and supplies a default data
 * points service, min/max handler, storage mapping and value verifier when the TypeId has no
 * entry. It also calls Init(owner) on the services that take it. Dispose releases only the archive
 * data provider and the monitoring data provider.
 */
using System;
using Siemens.Automation.PMC.Core.Archive;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
  /// <summary>
  /// Umsetzung der Schnittstelle IDeviceServiceFactory
  /// </summary>
  public class DeviceServiceFactory : IDeviceServiceFactory, IServiceProvider, IDisposable
  {
    /// <summary>
    /// Lookup tables keyed by device TypeId, from which Init takes one entry each for the owner.
    /// Only the archive data handler lookup uses a null-conditional call, so it is the only
    /// collection that may be null.
    /// </summary>
    private readonly IKeyed<TypeId, IArchiveDataProvider> _archiveDataProviderFactories;
    private readonly IKeyed<TypeId, IArchiveDataHandler> _archiveDataHandlerFactories;
    private readonly IKeyed<TypeId, IDeviceMonitoringDataProvider> _deviceMonitoringDataProviderFactories;
    private readonly IKeyed<TypeId, IDeviceSpecificDataPoints> _deviceSpecificDataPointsFactories;
    private readonly IKeyed<TypeId, IDeviceSpecificDataPointSupport> _deviceSpecificDataPointSupportFactories;
    private readonly IKeyed<TypeId, IMessageLogEntryFactory> _messageLogEntryFactories;
    private readonly IKeyed<TypeId, IMinMaxValueHandler> _minMaxValueHandlerFactories;
    private readonly IKeyed<TypeId, IPropertyValueToStorageMapping> _propertyValueToStorageMappingFactories;
    private readonly IKeyed<TypeId, IValueVerifier> _valueVerifierFactories;

    /// <summary>
    /// Services resolved for the current owner by Init. They stay null until Init runs, and the
    /// ones without a default stay null when the owner's TypeId has no entry.
    /// </summary>
    private IArchiveDataProvider _archiveDataProvider;
    private IArchiveDataHandler _archiveDataHandler;
    private IDeviceSpecificDataPoints _deviceSpecificDataPoints;
    private IDeviceSpecificDataPointSupport _deviceSpecificDataPointSupport;
    private IDeviceMonitoringDataProvider _deviceMonitoringDataProvider;
    private IMessageLogEntryFactory _messageLogEntryFactory;
    private IMinMaxValueHandler _minMaxValueHandler;
    private IPropertyValueToStorageMapping _propertyValueToStorageMapping;
    private IValueVerifier _valueVerifier;

    /// <summary>
    /// Set by Init; its TypeId is the key for every lookup there.
    /// </summary>
    private IDevice _owner;

    /// <summary>
    /// Konstruktor
    /// </summary>
    public DeviceServiceFactory(IKeyed<TypeId, IArchiveDataProvider> archiveDataProviderFactories,
      IKeyed<TypeId, IArchiveDataHandler> archiveDataHandlerFactories,
      IKeyed<TypeId, IDeviceMonitoringDataProvider> deviceMonitoringDataProviderFactories,
      IKeyed<TypeId, IDeviceSpecificDataPoints> deviceSpecificDataPointsFactories,
      IKeyed<TypeId, IDeviceSpecificDataPointSupport> deviceSpecificDataPointSupportFactories,
      IKeyed<TypeId, IMessageLogEntryFactory> messageLogEntryFactories,
      IKeyed<TypeId, IMinMaxValueHandler> minMaxValueHandlerFactories,
      IKeyed<TypeId, IPropertyValueToStorageMapping> propertyValueToStorageMappingFactories,
      IKeyed<TypeId, IValueVerifier> valueVerifierFactories)
    {
      _archiveDataProviderFactories = archiveDataProviderFactories;
      _archiveDataHandlerFactories = archiveDataHandlerFactories;
      _deviceMonitoringDataProviderFactories = deviceMonitoringDataProviderFactories;
      _deviceSpecificDataPointsFactories = deviceSpecificDataPointsFactories;
      _deviceSpecificDataPointSupportFactories = deviceSpecificDataPointSupportFactories;
      _messageLogEntryFactories = messageLogEntryFactories;
      _minMaxValueHandlerFactories = minMaxValueHandlerFactories;
      _propertyValueToStorageMappingFactories = propertyValueToStorageMappingFactories;
      _valueVerifierFactories = valueVerifierFactories;
    }

    public void Dispose()
    {
      // Always passes true. The class declares no finalizer, so only a derived class can reach
      // Dispose(bool) with false.
      Dispose(true);
    }

    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Only these two services are disposed here; the other services resolved in Init are not
        // released by this class. The null-conditional calls cover a missing entry for the TypeId
        // and a Dispose before Init.
        _archiveDataProvider?.Dispose();
        _deviceMonitoringDataProvider?.Dispose();
      }
    }

    /// <summary>
    /// Matches exact types only, so any type not listed, including base or derived interfaces of a
    /// stored service, returns null. Results reflect the last Init: before it, everything except
    /// IDeviceServiceFactory yields null.
    /// </summary>
    object IServiceProvider.GetService(Type serviceType)
    {
      if (serviceType == typeof(IDeviceServiceFactory))
      {
        return this;
      }

      if (serviceType == typeof(IArchiveDataProvider))
      {
        return _archiveDataProvider;
      }

      if (serviceType == typeof(IArchiveDataHandler))
      {
        return _archiveDataHandler;
      }

      if (serviceType == typeof(IDeviceMonitoringDataProvider))
      {
        return _deviceMonitoringDataProvider;
      }

      if (serviceType == typeof(IDeviceSpecificDataPoints))
      {
        return _deviceSpecificDataPoints;
      }

      if (serviceType == typeof(IDeviceSpecificDataPointSupport))
      {
        return _deviceSpecificDataPointSupport;
      }

      if (serviceType == typeof(IMessageLogEntryFactory))
      {
        return _messageLogEntryFactory;
      }

      if (serviceType == typeof(IMinMaxValueHandler))
      {
        return _minMaxValueHandler;
      }

      if (serviceType == typeof(IPropertyValueToStorageMapping))
      {
        return _propertyValueToStorageMapping;
      }

      if (serviceType == typeof(IValueVerifier))
      {
        return _valueVerifier;
      }

      return null;
    }

    /// <summary>
    /// Each call overwrites every resolved service from the new owner's TypeId. Instances from an
    /// earlier call are not disposed here.
    /// </summary>
    void IDeviceServiceFactory.Init(IDevice owner)
    {
      _owner = owner;
      // GetArchiveDataProvider
      _archiveDataProviderFactories.TryGetValue(_owner.TypeId, out _archiveDataProvider);
      _archiveDataProvider?.Init(owner);

      // GetArchiveDataHandler
      _archiveDataHandlerFactories?.TryGetValue(_owner.TypeId, out _archiveDataHandler);
      // When no handler collection was supplied, the ?. above skips the lookup. The field then
      // keeps its previous value, which is null on the first Init.
      _archiveDataHandler?.Init(owner);

      // GetDeviceMonitoringDataProvider
      _deviceMonitoringDataProviderFactories.TryGetValue(_owner.TypeId, out _deviceMonitoringDataProvider);
      _deviceMonitoringDataProvider?.Init(owner);

      // GetDeviceSpecificDataPoints
      if (!_deviceSpecificDataPointsFactories.TryGetValue(_owner.TypeId, out _deviceSpecificDataPoints))
      {
        // Fallback so the data points service is non-null after Init even when the TypeId has no
        // entry. The min/max handler, storage mapping and value verifier below follow the same
        // pattern.
        _deviceSpecificDataPoints = new DefaultDeviceSpecificDataPoints();
      }

      _deviceSpecificDataPoints?.Init(owner);

      // GetDeviceSpecificDataPointSupport
      _deviceSpecificDataPointSupportFactories.TryGetValue(_owner.TypeId, out _deviceSpecificDataPointSupport);
      // This is the last service given Init(owner). The message log entry factory and the three
      // services below are only looked up.
      _deviceSpecificDataPointSupport?.Init(owner);

      // GetMessageLogEntryFactory
      _messageLogEntryFactories.TryGetValue(_owner.TypeId, out _messageLogEntryFactory);

      // GetMinMaxValueHandler
      if (!_minMaxValueHandlerFactories.TryGetValue(_owner.TypeId, out _minMaxValueHandler))
      {
        _minMaxValueHandler = new DefaultMinMaxValueHandler();
      }

      // GetPropertyValueToStorageMapping
      if (!_propertyValueToStorageMappingFactories.TryGetValue(_owner.TypeId, out _propertyValueToStorageMapping))
      {
        _propertyValueToStorageMapping = new DefaultPropertyValueToStorageMapping();
      }

      // GetValueVerifier
      if (!_valueVerifierFactories.TryGetValue(_owner.TypeId, out _valueVerifier))
      {
        _valueVerifier = new DefaultValueVerifier();
      }
    }

    /// <summary>
    /// Plain accessors for fields set by Init. Data points, data point support and storage mapping
    /// have no getter here and are reachable only through GetService.
    /// </summary>
    IArchiveDataProvider IDeviceServiceFactory.GetArchiveDataProvider()
    {
      return _archiveDataProvider;
    }

    IArchiveDataHandler IDeviceServiceFactory.GetArchiveDataHandler()
    {
      return _archiveDataHandler;
    }

    IDeviceMonitoringDataProvider IDeviceServiceFactory.GetDeviceMonitoringDataProvider()
    {
      return _deviceMonitoringDataProvider;
    }

    IMessageLogEntryFactory IDeviceServiceFactory.GetMessageLogEntryFactory()
    {
      return _messageLogEntryFactory;
    }

    IMinMaxValueHandler IDeviceServiceFactory.GetMinMaxValueHandler()
    {
      return _minMaxValueHandler;
    }

    IValueVerifier IDeviceServiceFactory.GetValueVerifier()
    {
      return _valueVerifier;
    }
  }
}
