/*
 * Reads and writes a project kept as an OPC package file. Opening records the path and opens the
 * package read-only; if the file fails validation against the current format, it is reopened
 * read-write, repaired and converted, then opened read-only again. Loading checks the stored
 * version range, then builds one project item per index entry, each with a nested device storage
 * that later reads links, properties, widgets, communication and cloud data from the shared
 * package. Saving closes the read-only package, writes into a read-write package and then reopens
 * a file. One semaphore guards the package and file name across every one of these calls.
 */
namespace Siemens.Automation.PMC.Storage.Splx
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Packaging;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Xml.Linq;
    using Core;
    using Core.Com;
    using Core.ParameterSet;
    using Core.Project;
    using Core.Logging;
    using Storage.Splx.Conversion;

    public class FileStorage : IStorage, Core.IAsyncDisposable
	{
		#region Fields

		private static readonly ILog _logger = Log.GetLogger(typeof(FileStorage));
		private readonly IProjectItemFactory _projectItemFactory;
		private readonly IProjectConverterFactory _projectConverterFactory;
		private readonly IFile _file;
		private readonly ITransactionalSaveBackupLocation _backupLocation;
		/// <summary>
		/// Count of one makes this a non-reentrant mutex over _package and _fileName; every
		/// IStorage member and most device loads wait on it, so code that already holds it must not
		/// wait again.
		/// </summary>
		private readonly SemaphoreSlim _packageLock = new SemaphoreSlim(1, 1);

		/// <summary>
		/// Path of the currently open file; set to empty while SaveToFileAsync writes and restored
		/// when a file is reopened.
		/// </summary>
		private string _fileName;
		/// <summary>
		/// Stays null when nothing is open or the opened file has zero length; outside a save it is
		/// opened read-only.
		/// </summary>
		private Package _package;

		#endregion Fields

		public FileStorage(IProjectItemFactory projectItemFactory, IProjectConverterFactory projectConverterFactory, IFile file, ITransactionalSaveBackupLocation backupLocation)
        {
			_projectItemFactory	 = projectItemFactory;
			_projectConverterFactory = projectConverterFactory;
			_file = file;
			_backupLocation = backupLocation;
		}

		/// <summary>
		/// Waits for the lock so the package is not closed while a load or save is still using it.
		/// </summary>
		public async Task DisposeAsync()
		{
			await _packageLock.WaitAsync().ConfigureAwait(false);
			try
			{
				DisposePackage();
			}
			finally
			{
				_packageLock.Release();
			}
		}

        #region Implementation: IStorage

        ProjectStorageId IStorage.StorageId => Splx.ProjectStorageId;		

		/// <summary>
		/// The parameter must be a string path; any other type makes the cast throw
		/// InvalidCastException.
		/// </summary>
		async Task IStorage.OpenAsync(object parameter, Project.OpenType openType)
		{
			await _packageLock.WaitAsync().ConfigureAwait(false);
			try
			{
				var fileName = (string)parameter;
				var fileSaver = new TransactionalFileSaver(_file, _backupLocation, fileName);
				await fileSaver.OpenAsync(
					async () => { await OpenAsync(fileName).ConfigureAwait(false); }
				).ConfigureAwait(false);
			}
			finally
			{
				_packageLock.Release();
			}
		}

		async Task IStorage.SaveAsync(IProject project, ISaveOptions options)
		{
			await _packageLock.WaitAsync(options?.Token ?? default).ConfigureAwait(false);
			try
			{
				// try saving with _fileName
				ISaveOptions optionsTmp = options ?? new Core.Project.SaveOptions();
				// Forcing the current path makes SaveAsAsync take the file branch; a
				// caller-supplied options object is changed by this assignment.
				optionsTmp.Parameter = _fileName;
				var fileSaver = new TransactionalFileSaver(_file, _backupLocation, _fileName);
				await fileSaver.SaveAsync(
					async () => { await SaveAsAsync(project, optionsTmp).ConfigureAwait(false); return true; }
				).ConfigureAwait(false);
			}
			finally
			{
				_packageLock.Release();
			}
		}

		async Task IStorage.SaveAsAsync(IProject project, ISaveOptions options)
		{
			// Options must not be null here because the token is read directly.
			await _packageLock.WaitAsync(options.Token).ConfigureAwait(false);
			try
			{
				await SaveAsAsync(project, options).ConfigureAwait(false);
			}
			finally
			{
				_packageLock.Release();
			}
		}

		async Task IStorage.LoadProjectAsync(IProject project)
		{
			await _packageLock.WaitAsync().ConfigureAwait(false);
			try
			{
				// With no package open, for example after opening an empty file, no version check
				// is done.
				if (_package != null)
				{
					var splxProject = new SplxProject(_package);

					Version projectVersion = splxProject.Version.Format;

					// check that project is not too old for conversion
					if (projectVersion < Project.ReleaseVersion.v4_1_5.GetProjectFormatVersion())
					{
						_logger.Error($"Splx file cannot be opened - version {projectVersion} too low!");
						throw new DetailedException(
							c => Resource.ResourceManager.GetString("LoadProject", c),
							c => Resource.ResourceManager.GetString("UnsupportedProjectVersion_CAT_MESSAGE", c),
							c => Resource.ResourceManager.GetString("UnsupportedProjectVersionTooLowHint_CAT_MESSAGEDETAILS", c));
					}

					// check that project is not too new for conversion
					if (projectVersion > Project.ReleaseVersion.v4_1_10.GetProjectFormatVersion())
					{
						_logger.Error("Project cannot be opened - version too high");
						throw new DetailedException(
							c => Resource.ResourceManager.GetString("LoadProject", c),
							c => Resource.ResourceManager.GetString("UnsupportedProjectVersion_CAT_MESSAGE", c),
							c => Resource.ResourceManager.GetString("UnsupportedProjectVersionTooHighHint_CAT_MESSAGEDETAILS", c));
					}
				}
			}
			catch
			{
				DisposePackage();
				throw;
			}
			finally
			{
				_packageLock.Release();
			}
		}

		async Task IStorage.LoadProjectItemsAsync(IProject project)
		{
			// Captured by each device created below; it is true only while this method still holds
			// the lock, and becomes false in the finally block.
			var isLoading = true;
            await _packageLock.WaitAsync().ConfigureAwait(false);
            try
			{
				if (_package != null)
					{
						var splxProject = new SplxProject(_package);

						IProjectItemsInit projectItemsInit = (IProjectItemsInit)project.Items;
						foreach (var indexEntry in splxProject.Index.Entries)
						{
							// Each device gets an isLoading callback so a links load that runs
							// while this method still holds the lock does not wait on the
							// semaphore again and block forever.
							var projectItem = await _projectItemFactory.CreateAsync<IProjectItem>(
								indexEntry.TypeId,
								new FileStorageDevice(this, indexEntry.Name, () => isLoading),
								indexEntry.ObjectId)
								.ConfigureAwait(false);

							// The entry of type Project becomes the project's master data instead
							// of a normal item.
							if (indexEntry.TypeId == TypeId.Project)
							{
								await project.SetMasterDataAsync((IParameterSetContainer)projectItem).ConfigureAwait(false);
							}
							else
							{
								projectItemsInit.Add(projectItem);
							}
							// Cleared after creation so that loading from disk does not leave
							// items marked as changed.
							projectItem.Flags.IsModified = false;
						}
					}
			}
			finally
            {
				isLoading = false;
                _packageLock.Release();
            }
		}

		async Task<byte[]> IStorage.GetSplxBytesAsync()
		{
			await _packageLock.WaitAsync().ConfigureAwait(false);
			try
			{
				// Returns the bytes on disk, not the package in memory; a null path makes
				// ReadAllBytes throw.
				return File.ReadAllBytes(_fileName);
			}
			finally
			{
				_packageLock.Release();
			}
		}

		#endregion Implementation: IStorage

		/// <summary>
		/// Only a writable package is flushed; the finally block still closes and nulls the package
		/// even if the flush throws.
		/// </summary>
		private void DisposePackage()
		{
			if (_package != null)
			{
				try
				{
					if (_package.FileOpenAccess != FileAccess.Read)
					{
						_package.Flush();
					}
				}
				finally
				{
					_package.Close();
					((IDisposable)_package)?.Dispose();
					_package = null;
				}
			}
		}

		private async Task OpenAsync(string fileName)
		{
			// The path is stored before the length check, so a zero-length file is remembered as
			// current but opens no package.
			_fileName = fileName;

			DisposePackage();

			if (new FileInfo(_fileName).Length > 0)
			{
				_package = Package.Open(_fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
				var splxProject = new SplxProject(_package);
				// Read before any conversion so the conversion starts from the version stored in
				// the file.
				Version projectVersion = splxProject.Version.Format;

				// A positive validation result makes the read-only package close so the same file
				// can be reopened read-write, validated again with the extra flag set, and
				// converted to the target format.
				if (splxProject.Validate(Project.ReleaseVersion.v4_1_10.GetProjectFormatVersion()) > 0)
				{
					_package.Close();
					using (var package = Package.Open(_fileName, FileMode.Open, FileAccess.ReadWrite))
					{
						var splx = new SplxProject(package);
						splx.Validate(Project.ReleaseVersion.v4_1_10.GetProjectFormatVersion(), true);
						await splx.ConvertAsync(projectVersion, Project.ReleaseVersion.v4_1_10.GetProjectFormatVersion(), _projectConverterFactory).ConfigureAwait(false);
					}
					// Opened again read-only after the write package is disposed, so later loads
					// see the converted content.
					_package = Package.Open(_fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
				}
			}
		}

		private static async Task SaveAsync(IProject project, Package package, ISaveOptions options)
		{		
			var splx = new SplxProject(package);
			// Every save stamps the target format version, whatever version the file was opened
			// with.
			splx.Version.Format = Project.ReleaseVersion.v4_1_10.GetProjectFormatVersion();

			// Items whose ObjectId is in ExcludeItems are left out; the second argument is true
			// when the project will not be kept open after saving.
			var itemsToSave = project.Items.Where(x => !options.ExcludeItems.Contains(x.ObjectId));
			await splx.SetModifiedItemsAsync(itemsToSave, !options.IsKeepOpen).ConfigureAwait(false);

			//RemoveObsoleteParts
			splx.GarbageCollect(project.Items);

			splx.Flush();
		}

		private async Task SaveAsAsync(IProject project, ISaveOptions options)
		{
			// A string saves to a file and a Stream saves into that stream; any other value,
			// including null, throws NotSupportedException.
			switch (options.Parameter)
			{
				case string s:
					await SaveToFileAsync(project, s, options).ConfigureAwait(false);
					break;
				case Stream s:
					await SaveToStreamAsync(project, s, options).ConfigureAwait(false);
					break;
				default:
					throw new NotSupportedException($"Save destination not supported '{options.Parameter}'");
			}
		}

		private async Task SaveToStreamAsync(IProject project, Stream stream, ISaveOptions options)
		{
			using (var package = Package.Open(stream, FileMode.OpenOrCreate, FileAccess.ReadWrite))
			{
				await SaveAsync(project, package, options).ConfigureAwait(false);
			}
		}

		private async Task SaveToFileAsync(IProject project, string fileName, ISaveOptions options)
		{
			// An empty name is logged and ignored without throwing.
			if (fileName.IsNullOrEmpty())
			{
				_logger.Error("Trying to save to empty file name - ignoring!");
				return;
			}

			_logger.Debug("Saving to file '" + fileName + "'");

			string directory = Path.GetDirectoryName(fileName);

			// When saving to another path, the current file is copied there first, so the new file
			// starts with all existing parts and then gets the changed items written over them.
			if (_fileName.IsNotNullOrEmpty() && Path.GetFullPath(fileName) != Path.GetFullPath(_fileName))
			{
				if (directory.IsNotNullOrEmpty())
				{
					Directory.CreateDirectory(directory);
				}
				File.Copy(_fileName, fileName, true);
			}

			// Example: saving a.splx as b.splx with IsKeepOpen writes b and reopens a; without
			// IsKeepOpen it reopens b, which becomes the current file.
			string oldFileName = _fileName;
			_fileName = "";

			// reopen the old project when it is kept open, otherwise the saved one
			async Task ReopenAsync()
			{
				if (options.IsKeepOpen && oldFileName.IsNotNullOrEmpty())
				{
					await OpenAsync(oldFileName).ConfigureAwait(false);
				}
				else if (!options.IsKeepOpen && fileName.IsNotNullOrEmpty())
				{
					await OpenAsync(fileName).ConfigureAwait(false);
				}
			}

			try
			{
				// The read-only package is closed first, because opening the same path below with
				// FileShare.None would otherwise fail.
				DisposePackage();
				if (!Directory.Exists(directory) && directory.IsNotNullOrEmpty())
				{
					Directory.CreateDirectory(directory);
				}
				using (Package package = Package.Open(fileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
				{
					await SaveAsync(project, package, options).ConfigureAwait(false);
				}
			}
			catch (Exception ex)
			{
	            _logger.Error($"Error saving project - trying to reopen old one: {ex}");
				try
				{
					await ReopenAsync().ConfigureAwait(false);
				}
				catch (Exception ex2)
				{
		            _logger.Error($"Error reopening project - retrying: {ex2}");
					await Task.Delay(1).ConfigureAwait(false);
					await ReopenAsync().ConfigureAwait(false);
				}
				throw;
			}
			await ReopenAsync().ConfigureAwait(false);
		}

		private static Uri GetProjectUri()
		{
			return new Uri("/Project.xml", UriKind.Relative);
		}

		private static Uri GetVersionUri()
		{
			return new Uri("/Version.xml", UriKind.Relative);
		}

		/// <summary>
		/// Per-item storage handed to each project item; it finds its data by ObjectId in the
		/// owner's package as it is at call time, so after a reopen it reads the new package.
		/// </summary>
		public class FileStorageDevice : IDeviceStorage, IParameterSetContainerStorage
		{
			private readonly FileStorage _fileStorage;
			private readonly string _name;
			private readonly Func<bool> _isLoading;

			public FileStorageDevice(FileStorage fileStorage, string name, Func<bool> isLoading = null)
			{
				_fileStorage = fileStorage;
				_name = name;
				_isLoading = isLoading;
			}

			Task IProjectItemStorage.LoadNameAsync(IProjectItem projectItem)
			{
				projectItem.Name = _name;
				return Task.CompletedTask;
			}

			async Task IProjectItemStorage.LoadLinksAsync(IProjectItem projectItem)
			{
				if (GetPackage() != null)
				{
					// With no callback, isLoading counts as false and the lock is taken.
					var isLoading = _isLoading?.Invoke() ?? false;
					if (!isLoading)
					{
						await GetPackageLock().WaitAsync().ConfigureAwait(false);
					}
					try
					{
						var splx = new SplxProject(GetPackage());
						var splxItem = splx.GetItem(projectItem.ObjectId);
						foreach (var relationship in splxItem.Relationships)
						{
							(await projectItem.GetLinksAsync().ConfigureAwait(false)).AddUni(relationship.GetTargetObjectId(), relationship.Type.ToRelationId());
						}
					}
					finally
					{
						if (!isLoading)
						{
							GetPackageLock().Release();
						}
					}
				}
			}

			async Task IParameterSetContainerStorage.LoadPropertiesAsync(IParameterSetContainer parameterSetContainer, IParameterSetItemInstances properties)
			{
				if (GetPackage() != null)
				{
					await GetPackageLock().WaitAsync().ConfigureAwait(false);
					try
					{
						var splx = new SplxProject(GetPackage());
						foreach (var property in splx.GetItem(parameterSetContainer.ObjectId).Properties.Entries)
						{
							var (key, value) = property;
							var item = properties.Get<IProperty>(key);
							// Stored keys with no matching property in the set are skipped.
							item?.Value.SetValue(value, true);
						}
					}
					finally
					{
						GetPackageLock().Release();
					}
				}
			}

			async Task IParameterSetContainerStorage.LoadWidgetsAsync(IParameterSetContainer parameterSetContainer, IWidgetInstances widgets)
			{
				if (GetPackage() != null)
				{
					await GetPackageLock().WaitAsync().ConfigureAwait(false);
					try
					{
						try
						{
							var splx = new SplxProject(GetPackage());
							var item = splx.GetItem(parameterSetContainer.ObjectId);
							// A missing widgets part, or any error while reading it, resets the
							// widgets to their defaults instead of failing the load.
							if (item.Widgets.ExistsInPackage)
							{
								foreach (var widgetViewEntry in item.Widgets.Entries)
								{
									var widgetView = widgets.AddWidgetView(widgetViewEntry.Name);
									widgetView.Text = widgetViewEntry.Text;

									foreach (var widgetEntry in widgetViewEntry.Entries)
									{
										await (await widgets.AddWidgetAsync(widgetView.Name, widgetEntry.TypeId, widgetEntry.TypeName, widgetEntry.Name).ConfigureAwait(false))
											.SetPropertiesAsync(widgetEntry.Entries).ConfigureAwait(false);
									}
								}
							}
							else // Old project version
							{
								await widgets.ResetToDefaultsAsync().ConfigureAwait(false);
							}
						}
						catch (Exception ex)
						{
			                _logger.Warn($"Error loading widgets - resetting to default: {ex}");
							await widgets.ResetToDefaultsAsync().ConfigureAwait(false);
						}
					}
					finally
					{
						GetPackageLock().Release();
					}
				}
			}

			async Task IDeviceStorage.LoadComInterfaceAsync(IDevice device, IComInterfaceFactory comInterfaceFactory)
			{
				if (GetPackage() != null)
				{
					await GetPackageLock().WaitAsync().ConfigureAwait(false);
					try
					{
						var splx = new SplxProject(GetPackage());
						var splxItem = splx.GetItem(device.ObjectId);

						IComInterface comInterface = null;
						// A missing interface becomes the enum default; any value not matched
						// below leaves comInterface null, and null is still passed to
						// SetComInterfaceAsync.
						var deviceInterface = splxItem.Communication.DeviceInterface.GetValueOrDefault();

						if (deviceInterface == DeviceInterfaceId.Ethernet || deviceInterface == DeviceInterfaceId.ProfinetModule)
						{
							comInterface = comInterfaceFactory.Create(
								device.TypeId,
								deviceInterface,
								new TcpComInterfaceDataProvider(
									splxItem.Communication.TcpHostAddress,
									splxItem.Communication.TcpPort.GetValueOrDefault(TcpPort.Modbus),
									splxItem.Communication.ModbusAddress,
									splxItem.Communication.TcpProtocol.GetValueOrDefault(),
									splxItem.Communication.TcpGatewayPort.GetValueOrDefault(TcpPort.Modbus),
									splxItem.Communication.ExternalIdentifier.GetValueOrDefault()));
						}
						else if (deviceInterface == DeviceInterfaceId.Com060
					          || deviceInterface == DeviceInterfaceId.Rs485
					          || deviceInterface == DeviceInterfaceId.Zigbee)
						{
							comInterface = comInterfaceFactory.Create(
								device.TypeId,
								deviceInterface,
								new DeviceAddressComInterfaceDataProvider(
									splxItem.Communication.ModbusAddress,
									splxItem.Communication.ExternalIdentifier.GetValueOrDefault()));
						}
						else if (deviceInterface == DeviceInterfaceId.Bluetooth)
						{

							comInterface = comInterfaceFactory.Create(
								device.TypeId,
								deviceInterface,
								new BluetoothComInterfaceDataProvider
								{
									BluetoothName = splxItem.Properties.Entries.FirstOrDefault(x => x.Key == "TagFunction").Value,
									BluetoothAddressFromStorage = splxItem.Properties.Entries.FirstOrDefault(x => x.Key == "DeviceAddress").Value
								});
						}
						else if (deviceInterface == DeviceInterfaceId.FrontSideBus
							  && splxItem.Communication.PcInterface == PcInterfaceId.OverTD400) // OverTD400 FSB call
						{
							comInterface = comInterfaceFactory.Create(
								device.TypeId,
								DeviceInterfaceId.FrontSideBus,
								new BluetoothComInterfaceDataProvider());
						}

						if (comInterface != null)
						{
							// The stored external identifier is also set on the created interface
							// itself.
							comInterface.ExternalIdentifier = splxItem.Communication.ExternalIdentifier.GetValueOrDefault();
						}

						await device.SetComInterfaceAsync(comInterface).ConfigureAwait(false);
					}
					finally
					{
						GetPackageLock().Release();
					}
				}
			}

			async Task IDeviceStorage.LoadCloudDataAsync(IDevice device, ICloudData cloudData)
			{
				if (GetPackage() != null)
				{
					await GetPackageLock().WaitAsync().ConfigureAwait(false);
					try
					{
						var splx = new SplxProject(GetPackage());
						var splxItem = splx.GetItem(device.ObjectId);
						// ToNotNull lets an item without cloud data add no groups instead of
						// throwing.
						foreach (var group in splxItem.CloudData.Entries.ToNotNull())
						{
							var dataPointGroup = cloudData.Groups.Add(group.Name, group.SamplingPeriod);
							dataPointGroup.DataPoints.AddRange(group.DataPoints);
						}
					}
					catch (DataPointNotFoundException ex)
					{
						throw new DetailedException(
							c => Resource.ResourceManager.GetString("Error", c),
							c => Resource.ResourceManager.GetString("CloudDataPointNotFound_CAT_MESSAGE", c).FormatString(ex.DataPointName, device.Name),
							c => Resource.ResourceManager.GetString("CloudDataPointNotFound_CAT_MESSAGEDETAILS", c));
					}
					finally
					{
						GetPackageLock().Release();
					}
				}
			}

			private Package GetPackage()
			{
				// Read on every call rather than cached, so the device follows reopens of the
				// owner's package.
				return _fileStorage?._package;
			}

			private SemaphoreSlim GetPackageLock()
			{
				return _fileStorage._packageLock;
			}
		}
	}
}
