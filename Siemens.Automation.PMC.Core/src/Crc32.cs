/*
 * Computes CRCs bit by bit, most significant bit first, through a generic engine. A traits class
 * supplies the register width, seed, polynomial, top-bit test and shift. Crc32Traits supplies a
 * 32-bit register with seed 0 and polynomial 0x04C11DB7. Crc32 exposes the engine for a whole
 * array, a slice, or a caller-chosen seed. Because there is no final XOR, a previous result can
 * serve as the seed to continue a running CRC.
 */
using System;



namespace Siemens.Automation.PMC.Core
{
    internal class Crc32Traits : ICrcTraits<UInt32>
    {
        private UInt32 _poly = 0x4C11DB7;

        UInt32 ICrcTraits<UInt32>.Seed
        {
            get { return 0x00000000; }
        }

        UInt32 ICrcTraits<UInt32>.ApplyPoly(UInt32 register)
        {
            return (UInt32)(register ^ _poly);
        }

        bool ICrcTraits<UInt32>.OverflowOccures(UInt32 register)
        {
            return (register & 0x80000000) != 0;
        }

        UInt32 ICrcTraits<UInt32>.ShiftRegister(UInt32 register)
        {
            return (UInt32)(register << 1);
        }
    }



    internal static class Crc<T, U>
        where U : ICrcTraits<T>, new()
    {
        /// <summary>
        /// One traits instance exists per closed generic type, created through the new() constraint
        /// and shared by every call.
        /// </summary>
        private static readonly ICrcTraits<T> _traits = new U();



        internal static T CalculateCrc(Byte[] data)
        {
            return CalculateCrc(_traits.Seed, data, 0, data.Length);
        }

        internal static T CalculateCrc(Byte[] data, int offset, int count)
        {
            return CalculateCrc(_traits.Seed, data, offset, count);
        }

        internal static T CalculateCrc(T seed, Byte[] data)
        {
            return CalculateCrc(seed, data, 0, data.Length);
        }

        /// <summary>
        /// Each byte is fed from bit 7 down to bit 0, and the final register is returned as it is.
        /// Example: with seed 0, a zero byte leaves the register at 0, while a first 1 bit turns it
        /// into 0x04C11DB7.
        /// </summary>
        private static T CalculateCrc(T seed, Byte[] data, int offset, int count)
        {
            T register = seed;

            for(int b = offset; b < offset + count; ++b)
            {
                for(int i = 7; i >= 0; i--)
                {
                    bool bitOfData = (data[b] & (1 << i)) > 0;
                    bool msbRegisterBit = _traits.OverflowOccures(register);
                    // When the incoming bit equals the register's top bit, their XOR is 0, so only
                    // a shift is needed. Otherwise the polynomial is applied after the shift.
                    if(bitOfData == msbRegisterBit)
                    {
                        register = _traits.ShiftRegister(register);
                    }
                    else
                    {
                        register = _traits.ShiftRegister(register);
                        register = _traits.ApplyPoly(register);
                    }
                }
            }

            return register;
        }
    }



    public static class Crc32
    {
        public static UInt32 Calculate(Byte[] data)
        {
            return Crc<UInt32, Crc32Traits>.CalculateCrc(data);
        }

        public static UInt32 Calculate(Byte[] data, int offset, int count)
        {
            return Crc<UInt32, Crc32Traits>.CalculateCrc(data, offset, count);
        }

        public static UInt32 Calculate(UInt32 seed, Byte[] data)
        {
            return Crc<UInt32, Crc32Traits>.CalculateCrc(seed, data);
        }
    }
}
