/*
 * Base for project devices, holding the runtime, the device service factory and the communication
 * interface alongside the parameter set container state. Cloud data and the communication
 * interface are created lazily on first request inside a change scope and are loaded from device
 * storage when it is available; LoadAsync fetches both after the base load. Installing a
 * communication interface, whether it comes from storage, a caller or the default, goes through
 * SetComInterface, which links it to this device, resets runtime communication and records the
 * change.
 */
using System;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project {
  public abstract class Device : ParameterSetContainer, IDevice {
    private readonly IComInterfaceFactory _comInterfaceFactory;
    private IRuntime _runtime;

    #region Com-Interface

    private CloudData _cloudData;
    private IComInterface _comInterface;

    private readonly IDeviceServiceFactory _deviceServiceFactory;


    protected Device(Task<ParameterSet.ParameterSet> parameterSet, IRuntime runtime, IDeviceStorage storage, ObjectId objectId,
      IComInterfaceFactory comInterfaceFactory,
      IDeviceServiceFactory deviceServiceFactory)
      : base(parameterSet, storage, objectId) {

      _comInterfaceFactory = comInterfaceFactory;
      _runtime = runtime;
      // Runtime and service factory are bound to this device as soon as it is constructed; either
      // one may be null.
      _runtime?.Init(this);
      _deviceServiceFactory = deviceServiceFactory;
      _deviceServiceFactory?.Init(this);
    }

    protected override void Dispose(bool disposing) {
      base.Dispose(disposing);

      if (disposing) {
        // dispose managed state (managed objects).
        _runtime?.Dispose();
        // Runtime and service factory are disposed together with the device.
        _deviceServiceFactory?.Dispose();
      }
    }

    bool IDevice.IsCloudDataLoaded => _cloudData != null;

    IRuntime IDevice.Runtime => _runtime;

    async Task<ICloudData> IDevice.GetCloudDataAsync() {
      if (_cloudData == null) {
        await Using.Async(this.Changes()?.Begin(), async () => {
          var dataPoints = await ((IParameterSetContainer)this).GetDataPointsAsync().ConfigureAwait(false);
          _cloudData = new CloudData(this, dataPoints);
          // Storage fills the newly created cloud data only when the storage is an IDeviceStorage.
          if (Storage is IDeviceStorage deviceStorage)
            await deviceStorage.LoadCloudDataAsync(this, _cloudData).ConfigureAwait(false);
        });
      }

      return _cloudData;
    }

    async Task<IComInterface> IDevice.GetComInterfaceAsync() {
      if (_comInterface == null) {
        await Using.Async(this.Changes()?.Begin(), async () => {
          if (Storage is IDeviceStorage deviceStorage)
            await deviceStorage.LoadComInterfaceAsync(this, _comInterfaceFactory).ConfigureAwait(false);

          // If storage did not install an interface, the default from the factory is used, or a
          // null object when the factory returns nothing.
          if (_comInterface == null)
            SetComInterface(GetDefaultComInterface());
        });
      }

      return _comInterface;
    }

    Task IDevice.SetComInterfaceAsync(IComInterface value) {
      SetComInterface(value);
      return Task.CompletedTask;
    }
    #endregion

    protected override async Task<Version> GetVersionAsync() {
      var container = (IParameterSetContainer)this;
      var parameterSet = await container.GetPropertiesAsync().ConfigureAwait(false);
      var firmware = parameterSet.Get<IProperty>("Firmware");
      if (firmware != null) {
        var ps = await container.GetParameterSetAsync().ConfigureAwait(false);
        var version = ((IStorageItem)firmware).Value.ToVersion(2);
        // The firmware version is capped at the last supported revision; for example, firmware 4.1
        // with a last supported revision of 4.0 reports 4.0, while 3.5 stays 3.5.
        return version <= ps.SupportedFirmwareRevisions.LastVersion ? version : ps.SupportedFirmwareRevisions.LastVersion;
      } else {
        return await base.GetVersionAsync().ConfigureAwait(false);
      }
    }

    protected override object GetService(Type serviceType) {
      // Services from the device service factory take precedence over the container's own.
      var result = _deviceServiceFactory?.GetService(serviceType);
      if (result != null)
        return result;
      return base.GetService(serviceType);
    }

    protected override async Task LoadAsync() {
      await base.LoadAsync().ConfigureAwait(false);
      IDevice self = this;
      // Cloud data is loaded before the communication interface, and both are loaded after the
      // base load.
      await self.GetCloudDataAsync().ConfigureAwait(false);
      await self.GetComInterfaceAsync().ConfigureAwait(false);
    }

    private IComInterface GetDefaultComInterface() {
      IComInterface result = null;
      if (_comInterfaceFactory != null)
        result = _comInterfaceFactory.Create(GetTypeId(), (IComInterfaceDataProvider)null);
      if (result == null)
        result = new ComInterfaceNullObject();
      return result;
    }

    private void SetComInterface(IComInterface value) {
      // Setting the same instance again does nothing; a null value is replaced by the default
      // interface.
      if (_comInterface == null || !ReferenceEquals(_comInterface, value)) {
        _comInterface = value ?? GetDefaultComInterface();
        _comInterface.Device = this;
        // Changing the interface resets runtime communication when the runtime supports it, then
        // marks the device as modified and records interface and gateway parent changes.
        if (_runtime is IRuntimeInternalReset runtimeReset)
          runtimeReset.ResetCommunication();

        ((IProjectItem)this).Flags.IsModifiedComInterface = true;
        this.Changes()?.AddComInterfaceChanges(this);
        this.Changes()?.AddGatewayParentChanges(this);
      }
    }
  }
}
