using System.Collections;
using System.Linq;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Com.Modbus
{
    /// <summary>
    /// Maps a 32-bit big-endian status word. Bit 11 is the restart flag, and bits 16 and 18 report
    /// module presence in slots 1 and 2.
    /// </summary>
    public class DiagnosticsAndStatusStructureFactory
        : IStructureFactory
    {
        #region public properties

        public BigEndianByteArray Bytes => _bytes;

        #endregion

        #region private members

        private readonly BigEndianByteArray _bytes;

        #endregion

        #region construction
        
        public DiagnosticsAndStatusStructureFactory(BigEndianByteArray bytes)
        {
            _bytes = bytes;
        }

        public DiagnosticsAndStatusStructureFactory(DiagnosticsAndStatus diagnosticsAndStatus)
        {
            var bytes = new byte[4];
            // BitArray numbers bits from the least significant bit of byte 0, so the bytes come
            // out little-endian.
            var bits = new BitArray(bytes);

            bits.Set(11, diagnosticsAndStatus.RestartOfTheDevice);
            bits.Set(16, diagnosticsAndStatus.IsModuleInSlot1Present);
            bits.Set(18, diagnosticsAndStatus.IsModuleInSlot2Present);

            bits.CopyTo(bytes, 0);

            // Reversing turns the little-endian BitArray bytes into the big-endian order the
            // reader expects.
            _bytes = new BigEndianByteArray(bytes.Reverse());
        }

        #endregion

        #region implementation of IStructureFactory

        T IStructureFactory.Get<T>()
        {
            return new DiagnosticsAndStatus
            {
                RestartOfTheDevice = _bytes.ToBool(GetByteFromOffset(11), GetBitFromOffset(11)),
                IsModuleInSlot1Present = _bytes.ToBool(GetByteFromOffset(16), GetBitFromOffset(16)),
                IsModuleInSlot2Present = _bytes.ToBool(GetByteFromOffset(18), GetBitFromOffset(18)),
            } as T;
        }

        #endregion

        #region private members

        /// <summary>
        /// Maps a bit number to its byte in the big-endian word. Bit 11 falls in byte 3 - 1 = 2,
        /// and bit 18 in byte 1.
        /// </summary>
        private int GetByteFromOffset(int bitOffset)
        {
            return 3 - bitOffset / 8;
        }

        private byte GetBitFromOffset(int bitOffset)
        {
            return (byte)(bitOffset % 8);
        }

        #endregion
    }
}
