using System;

namespace Siemens.Automation.PMC.Core
{
	/// <summary>
	/// Unix mode bits, one bit each, so permissions of different groups combine without mixing.
	/// </summary>
	[Flags]
	public enum FilePermissions
	{
		Default = 0x0,

		// File permissions that are supported on Unix only.

		// any user
		AnyExecute = 0x1, // S_IXOTH
		AnyWrite = 0x2, // S_IWOTH
		AnyRead = 0x4, // S_IROTH

		// group
		GroupExecute = 0x8, // S_IXGRP
		GroupWrite = 0x10, // S_IWGRP
		GroupRead = 0x20, // S_IRGRP

		// owner
		UserExecute = 0x40, // S_IXUSR
		UserWrite = 0x80, // S_IWUSR
		UserRead = 0x100, // S_IRUSR
	}
}
