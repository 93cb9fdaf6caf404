/*
 * Flags for implicit-use targets; Default equals Itself (1), and WithMembers is 3.
 */
using System;


namespace Siemens.Automation.PMC.Models
{
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        Default = Itself,
        Itself = 1,
        Members = 2,
        WithMembers = Itself | Members
    }
}
