using System;



namespace Siemens.Automation.PMC.Core
{
    /// <summary>
    /// Parameters for a 16-bit CRC processed most significant bit first, with polynomial 0x8005 and
    /// seed 0xFFFF, and no final XOR.
    /// </summary>
    internal class Crc16Traits : ICrcTraits<UInt16>
    {
        private UInt16 _poly = 0x8005;

        UInt16 ICrcTraits<UInt16>.Seed
        {
            get { return 0xFFFF; }
        }

        UInt16 ICrcTraits<UInt16>.ApplyPoly(UInt16 register)
        {
            return (UInt16)(register ^ _poly);
        }

        bool ICrcTraits<UInt16>.OverflowOccures(UInt16 register)
        {
            return (register & 0x8000) != 0;
        }

        UInt16 ICrcTraits<UInt16>.ShiftRegister(UInt16 register)
        {
            return (UInt16)(register << 1);
        }
    }



    public static class Crc16
    {
        public static UInt16 Calculate(Byte[] data)
        {
            return Crc<UInt16, Crc16Traits>.CalculateCrc(data);
        }

        /// <summary>
        /// The Modbus RTU CRC over count bytes from offset: processed least significant bit first,
        /// with the reflected polynomial 0xA001 and seed 0xFFFF. The two bytes come low byte first,
        /// as they go on the wire.
        /// </summary>
        public static Byte[] Calculate(Byte[] data, int offset, int count)
        {
            UInt16 register = 0xFFFF;

            for(int b = offset; b < offset + count; ++b)
            {
                register ^= data[b];
                for(int i = 0; i < 8; i++)
                {
                    bool lsbRegisterBit = (register & 0x0001) != 0;
                    register >>= 1;
                    if(lsbRegisterBit)
                    {
                        register ^= 0xA001;
                    }
                }
            }

            return new[] { (Byte)register, (Byte)(register >> 8) };
        }
    }
}
