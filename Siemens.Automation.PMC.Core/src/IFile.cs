/*
 * File system operations behind an interface, shaped like the static methods of System.IO.File, so
 * callers can use another implementation; Create and Open still return real FileStream objects.
 */
using System.IO;

namespace Siemens.Automation.PMC.Core
{
	public interface IFile
	{
		void Copy(string source, string destination, bool overwrite);

		FileStream Create(string fileName, FileOptions options = FileOptions.None);

		void Delete(string fileName);

		bool Exists(string fileName);

		void Move(string source, string destination);

		FileStream Open(string fileName, FileMode fileMode, FileAccess fileAccess, FileShare fileShare);

		byte[] ReadAllBytes(string fileName);

		string ReadAllText(string fileName);

		void WriteAllBytes(string fileName, byte[] content);

		void WriteAllText(string fileName, string content);
	}
}
