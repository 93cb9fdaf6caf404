/*
 * Owns a temporary file path and deletes the file, together with any files matched by added search
 * patterns in the same folder. Deletion happens both on creation and on Dispose. The name is
 * either given by the caller or generated in a given folder or the system temporary folder.
 * Deletion retries every 100 ms until the timeout set by SetDeleteRetry elapses. The run at
 * construction uses the zero default, because SetDeleteRetry can only be called afterwards.
 * Dispose first closes any stream opened by ReadStream, then deletes and swallows every error.
 */
using Siemens.Automation.PMC.Core.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using NodaTime;



namespace Siemens.Automation.PMC.Core
{
    public class FileDisposer : IDisposable
    {
        private static readonly ILog _logger = Log.GetLogger(typeof(FileDisposer));

        public String                   FileName                { get { return _fileName; }}

        private readonly String         _fileName;

        /// <summary>
        /// When true, a deletion that still fails at the timeout is logged as a warning instead of
        /// being rethrown.
        /// </summary>
        private readonly Boolean        _isIgnoreDeleteException;

        private TimeSpan                _deleteTimeout;

        private FileStream              _stream;

        private readonly List<String>   _extensions             = new List<String>();



        private FileDisposer(string fileName, bool isIgnoreDeleteException = false)
        {
            _fileName                       = fileName;
            _isIgnoreDeleteException  = isIgnoreDeleteException;

            DeleteFiles();
        }



        public static FileDisposer FromTemporaryFileName(string uniqueFullFileName, bool isIgnoreDeleteException = false)
        {
            return new FileDisposer(uniqueFullFileName, isIgnoreDeleteException);
        }

        public static FileDisposer FromTemporaryFileName(string prefix, string extension)
        {
            string directory = Path.GetTempPath();
            return FromTemporaryFileName(directory, prefix, extension);
        }

        public static FileDisposer FromTemporaryFileName(string path, string prefix, string extension)
        {
            string directory = path;
            // Up to 100 tries at a name stamped with the current Unix milliseconds and a random suffix, skipping names
            // already on disk. If every try finds an existing file, an exception is thrown.
            for(int i = 0; i < 100; i++)
            {
                // Example: prefix "log" and extension "txt" give a name like
                // log_<milliseconds>_<32 hex digits>.txt.
                string file = Path.Combine(directory, $"{prefix}_{SystemClock.Instance.GetCurrentInstant().ToUnixTimeMilliseconds()}_{Guid.NewGuid():N}.{extension}");
                if(!File.Exists(file))
                {
                    return new FileDisposer(file);
                }
            }

            throw new Exception($"Could not create tmp file name for '{prefix}_<ticks>.{extension}'");
        }



        public void Dispose()
        {
            _stream?.Dispose();

            try
            {
                DeleteFiles();
            }
            catch
            {
                // ignored
            }
        }



        /// <summary>
        /// The string goes to Directory.GetFiles as a search pattern such as "*.tmp". Every match
        /// in the file's folder is therefore deleted, not only files derived from this name.
        /// </summary>
        public FileDisposer AddExtension(string extension)
        {
            _extensions.Add(extension);
            return this;
        }

        /// <summary>
        /// The opened stream is kept so that Dispose can close it before deleting the file.
        /// </summary>
        public Stream ReadStream()
        {
            _stream = File.OpenRead(FileName);
            return _stream;
        }

        /// <summary>
        /// Opens with read-write access, so the file must be writable even though it is only read.
        /// </summary>
        public string ReadToEnd()
        {
            using(var fs = new FileStream(FileName, FileMode.Open, FileAccess.ReadWrite))
            {
                using(var reader = new StreamReader(fs))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        public FileDisposer SetDeleteRetry(TimeSpan timeout)
        {
            _deleteTimeout = timeout;
            return this;
        }



        /// <summary>
        /// A successful pass breaks out of the loop. Failures retry every 100 ms until the token
        /// created from _deleteTimeout is cancelled.
        /// </summary>
        private void DeleteFiles()
        {
            using(var cts = new CancellationTokenSource(_deleteTimeout))
            {
                do
                {
                    try
                    {
                        if(File.Exists(_fileName))
                        {
                            File.Delete(FileName);
                        }

                        foreach(string extension in _extensions)
                        {
                            String[] files = Directory.GetFiles(Path.GetDirectoryName(_fileName), extension);
                            foreach(string file in files)
                            {
                                File.Delete(file);
                                // Waits in 100 ms steps until the file is actually gone. Once the
                                // timeout cancels the token, the wait throws and the catch below
                                // handles it.
                                while(File.Exists(file))
                                {
                                    Task.Delay(100, cts.Token)
                                        .Wait(cts.Token);
                                }
                            }
                        }

                        break;
                    }
                    catch(Exception exception)
                    {
                        // A failure is final only after the timeout. It is then logged, and
                        // rethrown unless ignoring is enabled; when ignored, the loop condition
                        // ends the retries.
                        if(cts.IsCancellationRequested)
                        {
                            if(_isIgnoreDeleteException)
                            {
                                _logger.Warn("Could not delete '" + _fileName + "'");
                            }
                            else
                            {
                                _logger.Error("Could not delete '" + _fileName + "'", exception);
                                throw;
                            }
                        }
                        else
                        {
                            Task.Delay(100, cts.Token).Wait(cts.Token);
                        }
                    }
                }
                while(!cts.IsCancellationRequested);
            }
        }
    }
}
