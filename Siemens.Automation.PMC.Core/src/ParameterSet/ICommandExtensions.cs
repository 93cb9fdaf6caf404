/*
 * Builds a big-endian register payload for a command, using two bytes per register and a zeroed
 * buffer. One form writes the command's parameter as a 16-bit value at the start of the buffer;
 * the other writes a 0/1 flag into the last register.
 */
using Siemens.Automation.PMC.Core.Com;
using System;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public static class ICommandExtensions
    {
        public static ICommandValue GetCommandValue(this ICommand command)
        {
            var commandValue = new BigEndianByteArray(command.RegisterCount * 2);

            // Convert.ToUInt16 throws if the parameter is outside 0–65535 or cannot be converted.
            var time = Convert.ToUInt16(command.Parameter);

            commandValue.Set(time, 0);

            return new ByteArrayCommandValue(commandValue.Bytes);
        }

        public static ICommandValue GetCommandValue(this ICommand command, bool value)
        {
            var commandValue = new BigEndianByteArray(command.RegisterCount * 2);

            // With RegisterCount 3 the buffer is 6 bytes and the flag goes at byte offset (3 - 1)
            // * 2 = 4, which is the last register.
            commandValue.Set(value ? (ushort)1 : (ushort)0, (command.RegisterCount - 1) * 2);

            return new ByteArrayCommandValue(commandValue.Bytes);
        }
    }
}
