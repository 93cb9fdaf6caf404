/*
 * Flags IM0 to IM4, one bit each with values 1 to 16. For example, IM0 combined with IM1 is 3.
 */
using System;

namespace Siemens.Automation.PMC.Core.Com {
  [Flags]
  public enum IMSupported : ushort {
    None,
    IM0 = 1 << 0,
    IM1 = 1 << 1,
    IM2 = 1 << 2,
    IM3 = 1 << 3,
    IM4 = 1 << 4
  }
}
