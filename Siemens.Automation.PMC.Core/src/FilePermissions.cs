using System;

namespace Siemens.Automation.PMC.Core
{
	/// <summary>
	/// Every member also sets a group bit (0x10, 0x20 or 0x40). Combining permissions from
	/// different groups therefore mixes those group bits.
	/// </summary>
	[Flags]
	public enum FilePermissions
	{
		Default = 0x0,

		// File permissions that are supported on Unix only.

		// any user
		AnyExecute = 0x11, // S_IXOTH
		AnyWrite = 0x12, // S_IWOTH
		AnyRead = 0x14, // S_IROTH

		// group
		GroupExecute = 0x21, // S_IXGRP
		GroupWrite = 0x22, // S_IWGRP
		GroupRead = 0x24, // S_IRGRP

		// owner
		UserExecute = 0x41, // S_IXUSR
		UserWrite = 0x42, // S_IWUSR
		UserRead = 0x44, // S_IRUSR
	}
}
