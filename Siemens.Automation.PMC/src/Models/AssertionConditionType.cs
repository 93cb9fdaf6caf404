/*
 * Lists four assertion conditions, true, false, null and not null, numbered 0 to 3.
 */
namespace Siemens.Automation.PMC.Models
{
    public enum AssertionConditionType
    {
        IS_TRUE = 0,
        IS_FALSE = 1,
        IS_NULL = 2,
        IS_NOT_NULL = 3
    }
}
