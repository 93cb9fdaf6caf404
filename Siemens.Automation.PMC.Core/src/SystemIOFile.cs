using System.IO;

namespace Siemens.Automation.PMC.Core
{
    /// <summary>
    /// <see cref="IFile"/> over <see cref="File"/>.
    /// </summary>
    public class SystemIOFile : IFile
    {
        public void Copy(string source, string destination, bool overwrite) => File.Copy(source, destination, overwrite);

        // 4096 is the buffer size File.Create uses when none is given.
        public FileStream Create(string fileName, FileOptions options = FileOptions.None) => File.Create(fileName, 4096, options);

        public void Delete(string fileName) => File.Delete(fileName);

        public bool Exists(string fileName) => File.Exists(fileName);

        public void Move(string source, string destination) => File.Move(source, destination);

        public FileStream Open(string fileName, FileMode fileMode, FileAccess fileAccess, FileShare fileShare) => File.Open(fileName, fileMode, fileAccess, fileShare);

        public byte[] ReadAllBytes(string fileName) => File.ReadAllBytes(fileName);

        public string ReadAllText(string fileName) => File.ReadAllText(fileName);

        public void WriteAllBytes(string fileName, byte[] content) => File.WriteAllBytes(fileName, content);

        public void WriteAllText(string fileName, string content) => File.WriteAllText(fileName, content);
    }
}
