/*
 * Flag set with Quiet as 1, Break as 2 and Continue as 4. Default equals Break.
 */
using System;

namespace Siemens.Automation.PMC.Core.Com {
  [Flags]
  public enum PasswordValidationFlags {
    Disabled = 0,
    Quiet = 1 << 0,
    Break = 1 << 1,
    Continue = 1 << 2,
    Default = Break
  }
}
