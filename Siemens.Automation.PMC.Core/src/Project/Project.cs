/*
 * Ties a project's item collection, its master data and a storage backend together, and drives
 * opening, saving and disposal. The constructor gives the item collection a back reference and the
 * notification handler. OpenAsync swaps in a storage created by the factory and lets it load the
 * project and then its items, and the save methods first make sure master data exists as an item
 * before delegating to the storage. Master data is the item of TypeId.Project found among the
 * items, or else a new in-memory instance added on first access.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project.MasterData;

namespace Siemens.Automation.PMC.Core.Project
{
	public class Project : IProject, IAsyncDisposable
	{
		private readonly IChangeHandler _changeHandler;
		private readonly IStorageFactory _storageFactory;
		private IStorage _storage;
		private NotificationHandler _notificationHandler;
		private IProjectItems _projectItems;
		private IParameterSetContainer _masterData;

		public Project(IChangeHandler changeHandler, IStorageFactory storageFactory, IProjectItems projectItems)
		{
			_notificationHandler = new NotificationHandler();
			_changeHandler = changeHandler;
			_storageFactory = storageFactory;
			_projectItems = projectItems;

			// Only collections that implement IProjectItemsInit receive the back reference and the
			// notification publisher.
			if (_projectItems is IProjectItemsInit init)
			{
				init.Project = this;
				init.NotificationPublisher = _notificationHandler;
			}
		}

		IChangeHandler IProject.Changes => _changeHandler;

		IParameterSetContainer IProject.MasterData
		{
			get
			{
				if (_masterData == null)
				{
					// The as-cast treats an item of TypeId.Project that is not a MasterData as
					// missing, so a new one is created.
					_masterData = _projectItems.FirstOrDefault(x => x.TypeId == TypeId.Project) as MasterData.MasterData;
					if (_masterData == null)
					{
						((IProject) this).SetMasterDataAsync(new MasterData.MasterData(new InMemoryDeviceStorage()
						{
							Name = "Project"
						}, ObjectId.Create())).Wait();
					}
				}

				return _masterData;
			}
		}

		IProjectItems IProject.Items => _projectItems;

		async Task IProject.OpenAsync(ProjectStorageId storageId, object parameter, OpenType openType)
		{
			if (_storage != null)
			{
				// The old storage is disposed before the new one opens; if opening fails, _storage
				// stays null.
				await _storage.DisposeAsync().ConfigureAwait(false);
				_storage = null;
			}

			// The new storage becomes _storage only after open and both loads complete, with the
			// project loaded before its items.
			using (var storage = Disposer.Create(_storageFactory.Create(storageId)))
			{
				await storage.Value.OpenAsync(parameter, openType).ConfigureAwait(false);
				await storage.Value.LoadProjectAsync(this).ConfigureAwait(false);
				await storage.Value.LoadProjectItemsAsync(this).ConfigureAwait(false);

				_storage = storage.DetachValue();
			}
		}

		async Task IProject.SaveAsync(ISaveOptions options)
		{
			// Save does nothing until a storage has been opened, or created by SaveAsAsync.
			if (_storage != null)
			{
				// Reading MasterData creates the default master data item when none exists, so the
				// saved items include one.
				_ = ((IProject) this).MasterData;
				await _storage.SaveAsync(this, options).ConfigureAwait(false);
			}
		}

		async Task IProject.SaveAsAsync(ISaveOptions options)
		{
			_ = ((IProject) this).MasterData;

			IStorage oldStorageToDispose = null;

			// A different storage id gets a fresh storage from the factory, and the old one is
			// disposed only after the save on the new one returns; the same id reuses the current
			// storage.
			if (_storage != null && _storage.StorageId != options.StorageId)
			{
				oldStorageToDispose = _storage;
				_storage = null;
			}

			if (_storage == null)
			{
				_storage = _storageFactory.Create(options.StorageId);
			}

			await _storage.SaveAsAsync(this, options).ConfigureAwait(false);

			if (oldStorageToDispose != null)
			{
				await oldStorageToDispose.DisposeAsync().ConfigureAwait(false);
			}
		}

		async Task<byte[]> IProject.GetSplxBytesAsync()
		{
			byte[] bytes = null;

			// Without an open storage, the project is saved into a temporary .splx file through a
			// storage used only for this call, and the bytes are read from it; the file is
			// disposed in finally even if saving throws.
			if (_storage == null)
			{
				var file = FileDisposer.FromTemporaryFileName(nameof(Project), "splx");

				try
				{
					await Using.Async(_storageFactory.Create(), async storage =>
					{
						SaveOptions saveOptions = new SaveOptions()
						{
							Parameter = file.FileName
						};

						await storage.SaveAsAsync(this, saveOptions).ConfigureAwait(false);
						bytes = await storage.GetSplxBytesAsync().ConfigureAwait(false);
					}).ConfigureAwait(false);
				}
				finally
				{
					file?.Dispose();
				}
			}
			else
			{
				bytes = await _storage.GetSplxBytesAsync().ConfigureAwait(false);
			}

			return bytes;
		}

		async Task IProject.SetMasterDataAsync(IParameterSetContainer masterData)
		{
			// The previous master data is removed before the new one is added, so this method does
			// not leave two master data items.
			if (_masterData != null)
				await _projectItems.RemoveAsync(_masterData).ConfigureAwait(false);
			_masterData = masterData;
			await _projectItems.AddAsync(_masterData).ConfigureAwait(false);
		}

		public enum OpenType
		{
			/// <summary>
			/// Passed unchanged to the storage's OpenAsync.
			/// </summary>
			ReadWriteLocked, ReadWriteShared, ReadOnlyLocked, ReadOnlyShared
		}

		[Flags]
		public enum ReleaseVersion
		{
			/// <summary>
			/// Each release is a single bit, so releases combine as flags; for example, V10 | V20
			/// is 5. New is 0 and therefore passes a HasFlag check for every value.
			/// </summary>
			New = 0,

			V10 = 1,
			V11 = 2,

			V20 = 4,
			V21 = 8,
			V211 = 16,
			V22 = 32,
			V23 = 64,
			V231 = 128,
			V2311 = 256,
			V2312 = 512,

			V30 = 1024,
			V31 = 2048,
			V32 = 4096,
			V33 = 8192,
			V34 = 16384,
			V35 = 32768,
			V36 = 65536,
			V37 = 131072,
			V38 = 262144,
			V39 = 524288,
			V310 = 1048576,
			V311 = 2097152,
			V312 = 4194304,
			V313 = 8388608,
			V314 = 16777216,
			V315 = 33554432,
			V316 = 67108864,

			First = V312,
			LatestExport = V316,
			Latest = V316,

			// Names the storage uses, matched to the releases above in release order. Several builds
			// of one release share its bit.
			Unknown = New,
			/// <summary>
			/// Because several names share one value, Enum.ToString on such a value may return any
			/// of its names, while Enum.Parse accepts each of them.
			/// </summary>
			Release_1 = V10,
			Major_1_Patch_1_Build_16 = V10,
			Major_1_Patch_1_Build_17 = V11,
			Major_1_Patch_1_Build_18 = V20,
			Major_1_Patch_1_Build_20 = V21,
			Major_1_Patch_1_Build_22 = V211,
			Major_1_Patch_1_Build_24 = V22,
			Major_2_Build_0 = V23,
			Major_3_Build_0 = V231,
			Major_3_Patch_1_Build_7 = V2311,
			Major_3_Patch_1_Build_8 = V2312,
			Major_4_Build_0 = V30,
			Major_5_Build_0 = V31,
			Major_6_Build_0 = V32,
			Major_7_Build_0 = V33,
			Major_8_Build_0 = V34,
			Major_9_Build_0 = V35,
			Major_10_Build_0 = V36,
			Major_11_Build_0 = V37,
			Major_12_Build_0 = V38,
			Major_13_Build_0 = V39,
			Major_14_Build_0 = V310,
			Major_15_Build_0 = V311,
			Major_16_Patch_1_Build_3 = V312,
			Major_16_Build_7 = V313,
			Major_17_Build_0 = V314,
			Major_18_Build_0 = V315,
			Major_19_Build_0 = V316,
			V2_0_0 = V315,
			v4_1_5 = First,
			v4_1_10 = Latest
		}

		public async Task DisposeAsync()
		{
			// Each field is cleared after disposal, so a second call finds nothing left and
			// disposes nothing again.
			_notificationHandler?.Dispose();
			_notificationHandler = null;

			if (_storage != null)
			{
				await _storage.DisposeAsync().ConfigureAwait(false);
			}

			_storage = null;

			_projectItems?.Dispose();
			_projectItems = null;
		}
	}
}
