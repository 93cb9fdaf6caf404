/*
 * Renders an IMSupported flags value as text. Zero gives a placeholder. Any other value gives its
 * hex code, padded to at least two digits, and values below 0x20 also list the names of every enum
 * member that shares a bit with the value.
 */
namespace Siemens.Automation.PMC.Core.Com
{
    using System;
    using System.Text;

    public static class IMSupportedExtensions
    {
        public static string ToDisplayString(this IMSupported value)
        {
            if ((ushort)value == (ushort)0)
            {
                return "---";
            }

            var sb = new StringBuilder();
            sb.Append(((ushort)value).ToString("X2"));
            // From 0x20 upward only the hex code is shown, without a name list.
            if ((ushort)value < 0x20)
            {
                var first = true;
                sb.Append(" (");
                foreach (IMSupported st in Enum.GetValues(typeof(IMSupported)))
                {
                    // A shared bit is enough, full containment is not needed, and a zero-valued
                    // member never appears.
                    if ((value & st) != 0)
                    {
                        // The flag puts separators only between names, never before the first.
                        if (!first)
                        {
                            sb.Append(", ");
                        }

                        first = false;
                        sb.Append(Enum.GetName(typeof(IMSupported), st));
                    }
                }

                sb.Append(")");
            }

            return sb.ToString();
        }
    }
}
