/*
 * Saves a set of files so that a failed save can be undone. Before the save action runs, each
 * existing file is copied to a backup folder and an .ok marker is written next to the copy. If the
 * action returns false or throws, the backups are copied back; on success, backups and markers are
 * deleted. The open methods first call RestoreIfBackupAsync, so a marker left by an interrupted
 * save restores the old files before anything reads them. Without a backup folder no backups are
 * made and no restore happens.
 */
using Siemens.Automation.PMC.Core.Logging;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core
{
	public class TransactionalFileSaver
	{
		private static readonly ILog _logger = Log.GetLogger(typeof(TransactionalFileSaver));

		private readonly IFile _file;
		private readonly ITransactionalSaveBackupLocation _backupLocation;
		private readonly string[] _fileNames;

		private bool BackupDirAvailable
		{
			get
			{
				return
					_backupLocation != null &&
					!string.IsNullOrEmpty(_backupLocation.Folder);
			}
		}

		public TransactionalFileSaver(
			IFile file,
			ITransactionalSaveBackupLocation backupLocation,
			params string[] fileNames)
		{
			_file = file;
			// The default location is built from the first file name, which is null when no names
			// are given.
			_backupLocation = backupLocation ?? new DefaultTransactionalSaveBackupLocation(fileNames.FirstOrDefault());
			_fileNames = fileNames;

			if (_logger.IsDebugEnabled)
			{
				_logger.Debug($"Transactional save to '{GetBackupFolder()}'");
			}
		}

		public void Open(Action action)
		{
			// Blocks the calling thread until any restore has finished.
			RestoreIfBackupAsync().Wait();

			action?.Invoke();
		}

		public async Task OpenAsync(Func<Task> action)
		{
			await
				RestoreIfBackupAsync()
					.ConfigureAwait(false);

			if (action != null)
			{
				await
					action()
						.ConfigureAwait(false);
			}
		}

		public T Open<T>(Func<T> action)
		{
			RestoreIfBackupAsync().Wait();

			return action != null ? action() : default(T);
		}

		public async Task<T> OpenAsync<T>(Func<Task<T>> action)
		{
			await
				RestoreIfBackupAsync()
					.ConfigureAwait(false);

			// Unlike the other open methods, this one logs an exception from the action and
			// returns default(T) instead of rethrowing.
			try
			{
				if (action != null)
				{
					return await
						action()
							.ConfigureAwait(false);
				}
			}
			catch (Exception ex)
			{
				_logger.Error($"Could not open file(s): {ex}");
			}

			return default(T);
		}

		public bool Save(Func<bool> action)
		{
			// A null action counts as success; the call blocks on the result.
			var task = SaveAsync(() => Task.FromResult(action?.Invoke() ?? true));

			return task.Result;
		}

		public async Task<bool> SaveAsync(Func<Task<bool>> action)
		{
			if (_logger.IsDebugEnabled)
			{
				_logger.Debug($"Saving files '{_fileNames.ToString(";")}'");
			}

			if (BackupDirAvailable)
			{
				foreach (var fileName in _fileNames)
				{
					if (_file.Exists(fileName))
					{
						// The marker is created only after the copy has finished, so it never
						// points at a partial backup.
						await CopyAsync(fileName, GetBackupFileName(fileName))
							.ConfigureAwait(false);

						// indicates everything is ok
						_file.Create($"{GetBackupOkFileName(fileName)}", FileOptions.WriteThrough)?.Dispose();
					}
				}
			}

			if (action != null)
			{
				try
				{
					// A false result restores the backups just made and reports failure.
					if (!await action().ConfigureAwait(false))
					{
						await RestoreIfBackupAsync().ConfigureAwait(false);

						return false;
					}
				}
				catch (Exception ex)
				{
					_logger.Error($"Saving files - failed! {ex}");

					await RestoreIfBackupAsync().ConfigureAwait(false);

					return false;
				}
			}

			if (BackupDirAvailable)
			{
				foreach (var fileName in _fileNames)
				{
					// Deleting the marker before the backup means an interruption in between
					// leaves no marker, so the next open does not restore.
					var backupOkFileName = GetBackupOkFileName(fileName);
					if (_file.Exists(backupOkFileName))
					{
						_file.Delete(backupOkFileName);
					}

					var backupFileName = GetBackupFileName(fileName);
					if (_file.Exists(backupFileName))
					{
						_file.Delete(backupFileName);
					}
				}
			}

			if (_logger.IsDebugEnabled)
			{
				_logger.Debug($"Saving files - success!");
			}

			return true;
		}

		private async Task CopyAsync(string sourceFileName, string destinationFileName)
		{
			// ReadWrite sharing lets the source be read while others hold it open; write-through
			// sends the copy to disk.
			using (var stream = _file.Open(sourceFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				using (var backupStream = _file.Create(destinationFileName, FileOptions.WriteThrough))
				{
					await stream
						.CopyToAsync(backupStream)
						.ConfigureAwait(false);
				}
			}
		}

		public async Task<bool> RestoreIfBackupAsync()
		{
			if (_logger.IsDebugEnabled)
			{
				_logger.Debug($"Checking if restore necessary (any *.backup.ok file exists) for '{_fileNames.ToString(";")}'");
			}

			if (!BackupDirAvailable)
			{
				return false;
			}

			var isRollback = false;
			var rollbackFailed = false;
			// One marker is enough to restore every file that has a backup.
			foreach (var fileName in _fileNames)
			{
				if (_file.Exists(GetBackupOkFileName(fileName)))
				{
					isRollback = true;

					_logger.Info($"Rollback file found for '{fileName}'");

					break;
				}
			}

			// We have to rollback the files
			if (isRollback)
			{
				foreach (var fileName in _fileNames)
				{
					var backupFileName = GetBackupFileName(fileName);
					if (_file.Exists(backupFileName))
					{
						try
						{
							await CopyAsync(backupFileName, fileName)
								.ConfigureAwait(false);

							// Only the backup is deleted here; markers are removed by the cleanup
							// loop once every copy has succeeded.
							_file.Delete(backupFileName);

							_logger.Info($"Rolled back '{fileName}'");
						}
						catch (Exception ex)
						{
							_logger.Error($"Rollback failed and skipped for '{fileName}': {ex}");

							rollbackFailed = true;
						}
					}
				}
			}

			// keep backups and markers so the next restore check can retry
			if (rollbackFailed)
			{
				return isRollback;
			}

			// delete occurrences
			foreach (var fileName in _fileNames)
			{
				// Each file is cleaned up on its own; a failed delete is logged and the loop moves
				// on.
				try
				{
					var okFileName = GetBackupOkFileName(fileName);
					if (_file.Exists(okFileName))
					{
						_file.Delete(okFileName);
					}

					var backupFileName = GetBackupFileName(fileName);
					if (_file.Exists(backupFileName))
					{
						_file.Delete(backupFileName);
					}
				}
				catch (Exception ex)
				{
					_logger.Error($"Deletion of rollback file(s) failed and skipped: {ex}");
				}
			}

			return isRollback;
		}

		private string GetBackupFolder()
		{
			return _backupLocation.Folder;
		}

		private string GetBackupFileName(string fileName)
		{
			var backupFolder = GetBackupFolder();

			// Builds the path and also creates the folder if it is missing, even when the caller
			// only checks for existence.
			if (!Directory.Exists(backupFolder))
			{
				Directory.CreateDirectory(backupFolder);
			}

			return Path.Combine(backupFolder, $"{fileName.MakeValidPath("_")}.backup");
		}

		private string GetBackupOkFileName(string fileName)
		{
			// The marker name is the backup name plus ".ok".
			return $"{GetBackupFileName(fileName)}.ok";
		}
	}
}
